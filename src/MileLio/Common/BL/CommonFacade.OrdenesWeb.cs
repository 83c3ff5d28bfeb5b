/*
 * Business operations for web orders and the OMS module live on this partial facade class. Most
 * methods open a fresh context on the main server connection string and hand the work to an
 * OrdenWebCommonMgr built from the caller user, company and branch. They call SaveChanges when the
 * manager changed data, and they rethrow failures through BLExceptionHandler.HandleException. A
 * few methods work directly on entity sets, a stored procedure or raw SQL: linking an invoice to
 * OMS, cancelling an order, alerting a line and reading Parametros_OMS values. Some queries
 * swallow errors and return false or a default value instead of throwing.
 */
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using MileLio.Common.BL.Utils;
using MileLio.Common.BL.ParamObjects;
using MileLio.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using MileLioBL = MileLio.Entities;
using ErrorDeProgramacionException = MileLio.Commons.Exceptions.ErrorDeProgramacionException;
using System.Net.Http;
using Newtonsoft.Json;
using System.Xml.Serialization;
using System.Security.Policy;
using System.Transactions;
using System.Data.SqlTypes;
using Microsoft.Extensions.Logging;
using System.Security.Authentication;
using System.Transactions.Configuration;
using DevExpress.XtraReports.UI;
using System.Data.Entity.Core.Objects;
using Azure.Storage.Blobs;
using System.Numerics;
using Azure.Core;
using System.Runtime.Remoting.Messaging;
using System.Reflection.Emit;
using MileLio.Common.BL.Model;


namespace MileLio.Common.BL
{
    /// <summary>
    /// Facade que define los servicios de negocio disponibles para las capas de interfaz de usuario posibles.
    /// </summary>
    public partial class CommonFacade
    {

        /// <summary>
        /// Carga las variantes disponibles de los productos de los SKU provistos que aún no las tienen cargadas.
        /// Resultado escrito en los elementos de <paramref name="printItems"/>.
        /// </summary>
        /// <param name="printItems"></param>
        public void LoadVariantesDisponiblesToSKUs(List<SKUEmpresaSelectionData> printItems)
        {
            try
            {
                using (var ctx = this.CreateNewContext())
                {
                    // Reassigning the parameter only narrows the local list, but the item objects
                    // are the caller's, so the variants written below are visible to the caller.
                    // Items that already have a non-empty VariantesDisponibles are skipped, and if
                    // none remain no query runs.
                    printItems = printItems.Where(x => x.VariantesDisponibles == null || !x.VariantesDisponibles.Any()).ToList();
                    if (!printItems.Any()) return;
                    // Repeated product IDs are collapsed so the Contains filter below gets each
                    // product once.
                    var idsProductos = printItems.Select(x => x.IDProducto).Distinct().ToList();
                    // Each SKU of those products is projected to its product ID and its first
                    // value; that value is null when the SKU has no values.
                    var variantesPorProductoQuery = from sku in ctx.EmptySKUSet.Include(x => x.Valores)
                                                    where idsProductos.Contains(sku.IDProducto)
                                                    orderby sku.IDProducto
                                                    select new { IDProducto = sku.IDProducto, Variante = sku.Valores.FirstOrDefault() };
                    // Distinct drops repeated (product, variant) pairs before grouping. The query
                    // is not materialized here, so it runs again against the open context on each
                    // pass of the loop below.
                    var variantes = (from x in variantesPorProductoQuery.Distinct()
                                     group x by x.IDProducto into xsh
                                     select xsh);
                    foreach (var item in printItems)
                    {
                        // First throws when a product has no SKU in the set, and that exception
                        // then goes through HandleException. Example: product 7 with three SKUs
                        // whose first values are A, A and B gets the variants A and B.
                        item.VariantesDisponibles = variantes.Where(x => x.Key == item.IDProducto).First()
                                                    .Select(x => x.Variante).ToList();
                    }
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Returns true when the parameter row is missing or any error occurs. It returns false
        /// only when the row exists and its value is not "true" in any letter case.
        /// </summary>
        public Boolean ParametroOMSFacturarAlInicioActivado()
        {
            Boolean result = true;
            try
            {

                var cs = GetMainServerConnectionString();
                var dt = this.ExecuteSelectSQL("select * from Parametros_OMS where Nombre_Parametro = 'FACTURAR_AL_INICIAR_PROCESO_OMS'", cs);
                // The SQL already filters by name; this in-memory filter repeats it and takes the
                // first matching row if there are several.
                var val = dt.Select("Nombre_Parametro = 'FACTURAR_AL_INICIAR_PROCESO_OMS'").FirstOrDefault();
                if (val != null)
                {
                    var resulto = val["Valor_Parametro"].ToString();
                    // A NULL column comes back as DBNull, whose ToString is an empty string, so a
                    // NULL value yields false.
                    if (resulto != null && resulto.ToLowerInvariant() == "true")
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                }

            }
            catch (Exception)
            {
                // no falla nada, queda el default en true ya escrito
            }

            return result;
        }


        /// <summary>
        /// Reads the branch property for the current Sucursal and Pos IDs, passing null for either
        /// when it is not set.
        /// </summary>
        public Boolean GetModuloDeOMSHabilitado()
        {
            try
            {
                using (var ctx = this.CreateNewContext())
                {
                    var str = ctx.GetPropiedadSucursal("PROPIEDAD_SUCURSAL_MODULO_OMS_HABILITADO", this.Sucursal?.ID, this.Pos?.ID);
                    // A blank value means disabled. Any other text goes to Boolean.Parse, so a
                    // value such as "1" throws and is rethrown through HandleException.
                    if (StringUtils.IsNullOrWhiteSpace(str))
                        return false;
                    else
                        return Boolean.Parse(str);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public void AddFacturaToOMS(EntityID<Factura> idfactura, String nroOrden, Boolean esDelivery)
        {
            try
            {
                // A null order number is rejected before any database access.
                if (nroOrden == null) throw new ErrorDeProgramacionException("El número de orden no puede ser NULL");
                var cs = this.GetMainServerConnectionString();
                using (var ctx = this.CreateNewContext(cs))
                {
                    var documento = ctx.EmptyFacturaSet.Where(x => x.IDDocumento == idfactura.ID).FirstOrDefault();


                    // An invoice may be linked to only one web order; this check runs before
                    // anything is written.
                    if (ctx.EmptyOrdenWebSet.Where(x => x.IDFactura == idfactura.ID).Count() > 0) throw new BusinessException("Ya existe una orden web asociada a esta factura", ExceptionType.ERROR);

                    // The invoice gets VersionApp "FenicioAPI" and the order number in Dato5.
                    // These changes are saved in their own SaveChanges before the stored procedure
                    // runs, so a failure in the procedure leaves them saved.
                    documento.VersionApp = "FenicioAPI";
                    documento.Dato5 = nroOrden;
                    ctx.ApplyChanges(documento);
                    ctx.SaveChanges();
                    // The stored procedure runs on a separate SqlConnection obtained from the
                    // context, not through the context's change tracking.
                    using (var con = ctx.GetSqlConnection())
                    {
                        con.Open();
                        using (var com = new SqlCommand("OMS_INSERTAR_ORDEN_WEB_FACTURA", con))
                        {
                            com.CommandType = CommandType.StoredProcedure;
                            // Delivery is sent as the string "1"; any other order is sent as "0".
                            var TIPOPICKUP = esDelivery ? "1" : "0";
                            com.Parameters.Add(new SqlParameter("@IDFactura", documento.IDDocumento));
                            com.Parameters.Add(new SqlParameter("@TipoPickup", TIPOPICKUP));
                            com.ExecuteNonQuery();
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }



        public virtual Tuple<ParamObjects.ReturnFacturacion, Factura> CreateFactura(Factura factura, Vale valeManual, FidelizacionCliente tarjetaFidelizacion, decimal vueltoMonedaLocal, decimal vueltoMonedaUSD, EntityID<Deposito> idDepositoFacturacion, decimal? PagoContado, bool UseFacturaFromDatabase = false, Boolean mantenerSucursal = false)
        {
            return null;
        }

        public List<OrdenWebSelectionData> GetOrdenesWebByFilter(EntityID<OrdenWeb> idOrden = null, DateTime? desde = default, DateTime? hasta = default, OrdenWebEstado? estado = default, OrdenWebTipoPickup? tipo = default, String nombre = null, String ordenNumber = null, EntityID<Sucursal> IDSucursalRetiro = null, EntityID<Sucursal> soloEnSucursal = null, Boolean obtenerEstado = false)
        {
            try
            {
                var cs = this.GetMainServerConnectionString();
                using (var ctx = this.CreateNewContext(cs))
                {
                    // The manager takes the filters in a different order from this method's
                    // signature; keep positions aligned when adding or changing parameters.
                    return new OrdenWebCommonMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal)
                        .GetOrdenesWebByFilter(desde, hasta, obtenerEstado, estado, tipo, idOrden, ordenNumber, nombre, IDSucursalRetiro, soloEnSucursal);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public void AgregarLineaRemitoFinalOrdenWeb(EntityID<Remito> remitoID)
        {
            try
            {
                var cs = this.GetMainServerConnectionString();
                using (var ctx = this.CreateNewContext(cs))
                {
                    // The manager only stages changes in the context; the SaveChanges below
                    // persists them in one call.
                    new OrdenWebCommonMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal)
                        .AgregarLineaRemitoFinalOrdenWeb(remitoID);
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public void SaveOrdenWeb(OrdenWeb orden) {
            try
            {
                var cs = this.GetMainServerConnectionString();
                using (var ctx = this.CreateNewContext(cs))
                {
                    // The order is saved through the manager and committed by the following
                    // SaveChanges; nothing is written if the manager throws.
                    new OrdenWebCommonMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal).SaveWebOrder(orden);
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex) {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        
        /// <summary>
        /// This method has no try/catch, so its exceptions reach the caller without going through
        /// HandleException.
        /// </summary>
        public void AlertarLineaOrdenWeb(EntityID<OrdenWebLinea> idordenlinea, string comentarios)
        {
            var cs = this.GetMainServerConnectionString();
            using (var ctx = this.CreateNewContext(cs))
            {
                var line = ctx.EmptyOrdenWebLineaSet.Where(x => x.IDOrdenWebLinea == idordenlinea.ID).FirstOrDefault();
                var order = ctx.EmptyOrdenWebSet.Where(x => x.IDOrdenWeb == line.IDOrdenWeb).FirstOrDefault();
                // Flags the line, stores the comment and sets the parent order's Estado to 5. Both
                // entities are committed together in the single SaveChanges below.
                line.RequiereAtencion = true;
                line.OrdenLineaComentario = comentarios;
                order.Estado = 5;
                ctx.ApplyChanges(line);
                ctx.ApplyChanges(order);
                ctx.SaveChanges();
            }
        }

        public void UpdateWebOrderLines(EntityID<OrdenWeb> IDOrdenWeb, List<OrdenWebLinea> webOrderLines)
        {
            try
            {
                var cs = this.GetMainServerConnectionString();
                using (var ctx = this.CreateNewContext(cs))
                {
                    // Line changes are applied by the manager and persisted together by one
                    // SaveChanges.
                    new OrdenWebCommonMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal).UpdateWebOrderLines(IDOrdenWeb, webOrderLines);
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public void CancelarOrdenWeb(EntityID<OrdenWeb> idorden)
        {
            try
            {
                var cs = this.GetMainServerConnectionString();
                using (var ctx = this.CreateNewContext(cs))
                {
                    var orden = ctx.GetEmptyOrdenWebSet().Where(x => x.IDOrdenWeb == idorden.ID).FirstOrDefault();
                    // Only a finalized order is refused; orders in every other state, including an
                    // already cancelled one, go through the steps below.
                    if (orden.Estado == (int)OrdenWebEstado.FINALIZADA) throw new BusinessException("No se puede cancelar una orden web finalizada", ExceptionType.ERROR);
                    // Only remitos with tEstado 0 are unlinked and later deleted; remitos in other
                    // states keep their link to the order.
                    var remitos = ctx.GetEmptyRemitoSet().Where(x => x.IDOrdenWeb == idorden.ID && x.tEstado == 0).ToList();
                    // The loop runs over a copy of the loaded list while each remito is unlinked
                    // from the order.
                    foreach (var item in new List<Remito>(remitos))
                    {
                        item.IDOrdenWeb = null;
                        ctx.ApplyChanges(item);
                    }
                    // This deferred projection over the already loaded list is enumerated twice,
                    // by the Contains query and by the delete loop, and yields the same IDs both
                    // times.
                    var idsremitosPendientes = remitos.Select(x => x.IDDocumento);
                    // Lines pointing at a pending remito get IDRemito cleared. Lines with a null
                    // IDRemito are mapped to -1 so they never match the ID list.
                    foreach (var item in new List<OrdenWebLinea>(ctx.GetEmptyOrdenWebLineaSet().Where(x => idsremitosPendientes.Contains(x.IDRemito != null ? x.IDRemito.Value : -1))))
                    {
                        item.IDRemito = null;
                        ctx.ApplyChanges(item);
                    }
                    orden.Estado = (int)OrdenWebEstado.CANCELADA;
                    // Unlinking and the CANCELADA state are committed before any remito is
                    // deleted.
                    ctx.SaveChanges();
                    foreach (var item in idsremitosPendientes)
                    {
                        // Each remito is deleted in its own BorrarRemito call after the save. If
                        // one deletion fails, the order stays cancelled and any remitos deleted
                        // before it stay deleted.
                        this.BorrarRemito(new EntityID<Remito>(item), null, false, null, true);
                    }
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public void CambiarSucursalRetiroOrdenWeb(EntityID<OrdenWeb> idorden, EntityID<Sucursal> idsucursal)
        {
            try
            {
                var cs = this.GetMainServerConnectionString();
                using (var ctx = this.CreateNewContext(cs))
                {
                    // The new pickup branch is staged by the manager and committed by the next
                    // SaveChanges.
                    new OrdenWebCommonMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal)
                        .SaveWebOrderPickupBranch(idorden, idsucursal);
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        public void GuardarObservacionesOrdenWeb(string obs, EntityID<OrdenWeb> idordenWeb)
        {
            try
            {
                var cs = this.GetMainServerConnectionString();
                using (var ctx = this.CreateNewContext(cs))
                {
                    // Replaces the order's observation text with the given value, including null
                    // or empty.
                    var order = ctx.EmptyOrdenWebSet.Where(x => x.IDOrdenWeb == idordenWeb.ID).FirstOrDefault();
                    order.Observacion = obs;
                    ctx.ApplyChanges(order);
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        public void UpdateWebOrderStatus(EntityID<OrdenWeb> IDOrdenWeb, OrdenWebEstado status, EntityID<Sucursal> pickupBranch)
        {
            try
            {
                var cs = this.GetMainServerConnectionString();
                using (var ctx = this.CreateNewContext(cs))
                {
                    // Status and pickup branch are handed to the manager together and saved in one
                    // SaveChanges.
                    new OrdenWebCommonMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal).UpdateWebOrderStatus(IDOrdenWeb, status, pickupBranch);
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public EntityID<Remito> GetRemitoFinalOrdenWeb(EntityID<OrdenWeb> IDOrdenWeb)
        {
            try
            {
                var cs = this.GetMainServerConnectionString();
                using (var ctx = this.CreateNewContext(cs))
                {
                    // Read-only lookup; no SaveChanges is called.
                    return new OrdenWebCommonMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal).GetRemitoFinalOrdenWeb(IDOrdenWeb);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        /// <summary>
        /// Actualiza los remitos o los crea si no existen por el OMS
        /// </summary>
        public void UpdateRemitosOMS(EntityID<OrdenWeb> idordenWeb, List<OrdenWebLinea> lineas, List<CategoriaProducto> categorias, EntityID<Sucursal> sucursalRetiro)
        {
            try
            {
                var cs = this.GetMainServerConnectionString();
                using (var ctx = this.CreateNewContext(cs))
                {
                    // The facade passes itself to the manager, which can then call back into
                    // facade operations while creating or updating remitos. All context changes
                    // are then saved once.
                    new OrdenWebCommonMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal).UpdateRemitosOMS(idordenWeb, lineas, this, categorias, sucursalRetiro);
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        /// <summary>
        /// Trae la cantidad reservada por linea de la orden seleccionada
        /// </summary>
        /// <param name="entityID"></param>
        /// <returns></returns>
        public List<OrdenWebEstadoLineasDTO> GetOrdenWebEstados(EntityID<OrdenWeb> entityID)
        {
            try
            {
                var cs = this.GetMainServerConnectionString();
                using (var ctx = this.CreateNewContext(cs))
                {
                    // Read-only; the context is disposed as soon as the manager returns the list.
                    return new OrdenWebCommonMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal).GetOrdenWebEstados(entityID);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public List<OrdenWebEstadoDTO> GetEstadosGeneralesOrdenWeb(EntityID<Sucursal> idsucursal, Boolean todasSucursales)
        {
            try
            {
                var cs = this.GetMainServerConnectionString();
                using (var ctx = this.CreateNewContext(cs))
                {
                    // Passes the branch filter and the all-branches flag through unchanged; no
                    // save is made.
                    return new OrdenWebCommonMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal).GetEstadosGenerales(idsucursal, todasSucursales);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public void LoadWebOrderLines(OrdenWebSelectionData ordenData)
        {
            try
            {
                var cs = this.GetMainServerConnectionString();
                using (var ctx = this.CreateNewContext(cs))
                {
                    // The manager writes the loaded lines into the given ordenData. No SaveChanges
                    // is called, so nothing is persisted.
                    new OrdenWebCommonMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal)
                        .LoadWebOrderLines(ordenData);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public Boolean ReserveOrderLine(EntityID<OrdenWebLinea> IDOrdenLinea, bool reservar = true)
        {
            try
            {
                var cs = this.GetMainServerConnectionString();
                using (var ctx = this.CreateNewContext(cs))
                {
                    // The manager's result is returned only after SaveChanges succeeds; a failed
                    // save throws instead of returning it.
                    var ret = new OrdenWebCommonMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal)
                        .ReserveOrderLine(IDOrdenLinea, reservar);
                    ctx.SaveChanges();
                    return ret;
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        public Boolean EsRemitoFinalOrdenWeb(EntityID<Remito> idremito)
        {
            try
            {
                var cs = this.GetMainServerConnectionString();
                using (var ctx = this.CreateNewContext(cs))
                {
                    return new OrdenWebCommonMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal)
                        .EsRemitoFinalOrdenWeb(idremito);
                }
            }
            catch (Exception)
            {
                // Any error returns false, so false does not tell "not the final remito" apart
                // from a failed lookup.
                return false;
            }
        }
        public Boolean RemitoAsociadoOrdenWeb(EntityID<Remito> idremito)
        {
            try
            {
                var cs = this.GetMainServerConnectionString();
                using (var ctx = this.CreateNewContext(cs))
                {
                    return new OrdenWebCommonMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal)
                        .RemitoAsociadoOrdenWeb(idremito);
                }
            }
            catch (Exception)
            {
                // As with the final-remito check, any error is reported as false rather than
                // thrown.
                return false;
            }
        }

        /// <summary>
        /// Obtiene las imagenes de los productos pasados por parametro
        /// </summary>
        /// <param name="skusEmpresa">Lista de SKUs </param>
        /// <returns></returns>
        public virtual Dictionary<long, Imagen> GetImagenesSKUForWebOrderEditing(List<long> skusEmpresa)
        {
            try
            {
                var cs = this.GetMainServerConnectionString();
                using (var ctx = this.CreateNewContext(cs))
                {
                    // SKUs without an image are dropped, so missing keys mean no image. The
                    // dictionary is keyed by SKU ID, and ToDictionary throws if an ID is repeated.
                    return new ProductoCommonMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal).GetSKUsEmpresaByFilter(
                        null, null, false, filter: new ProductoFilterParam(idsSKUsEmpresa: skusEmpresa)).Where(x => x.IDImagen.HasValue)
                        .ToDictionary(x => x.ID, x => new Imagen() { IDImagen = x.IDImagen.Value, Thumbnail = x.Thumbnail, ImageURL = x.ImageURL });

                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public FacturaSelectionData GetFacturaFromWebOrder(EntityID<OrdenWeb> ID)
        {
            try
            {
                // Unlike the other methods here, this context is created without the main server
                // connection string.
                using (var ctx = this.CreateNewContext())
                {
                    // Takes the invoice ID of the first matching order; when no order matches,
                    // FirstOrDefault yields the default value, which is passed to GetFactura.
                    var idfactura = ctx.EmptyOrdenWebSet.Where(x => x.IDOrdenWeb == ID.ID)
                        .Select(x => x.IDFactura).FirstOrDefault();
                    return this.GetFactura(new EntityID<Factura>(idfactura));
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }


        public virtual Dictionary<long, Tuple<int, long>> GetTotalAmountsForWebOrderEditing(EntityID<OrdenWeb> IDOrdenWeb)
        {
            try
            {
                var cs = this.GetMainServerConnectionString();
                using (var ctx = this.CreateNewContext(cs))
                {
                    // The totals are computed by the manager without saving, and the context is
                    // disposed on return.
                    return new OrdenWebCommonMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal).GetTotalAmounts(IDOrdenWeb);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Obtiene el mail del adminsitrador de OMS que serán los receptores de las alertas
        /// </summary>
        /// <returns></returns>
        public String GetMailAdminOMS()
        {
            // There is no try/catch here. Rows[0] throws when no MAIL_ADMIN_OMS row exists, and
            // that error reaches the caller directly.
            return this.ExecuteSelectSQL("select Valor_Parametro from Parametros_OMS where Nombre_Parametro = 'MAIL_ADMIN_OMS'", null).Rows[0]["Valor_Parametro"].ToString();
        }
    }

}
