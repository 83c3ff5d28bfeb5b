/*
 * Loads an order and its related data for editing, hands per-order SKU quantity updates to the
 * stock manager, saves a retail end customer, and runs customer searches and a generic quick
 * search. Methods that take a QueryHelper get their context from GetContext and pass it to
 * DisposeIfNeeded in finally, while the save methods open their own context in a using block. Each
 * method's failures go through BLExceptionHandler.HandleException, and the exception it returns is
 * thrown. Both customer searches work out the same flag for other companies' customers before
 * calling ClienteCommonMgr.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Linq;
using System.Web;

using Commons = MileLio.Commons;
using Entities = MileLio.Entities;
using BL = MileLio.Common.BL;
using COMMONS_Exceptions = MileLio.Commons.Exceptions;
using MileLio.Entities;
using MileLio.Common.BL.Utils;
using MileLio.Commons.Utils;
using System.Data.Entity.Infrastructure;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Exceptions;
using MileLio.Common.BL;
using MileLio.Commons.Properties;
using MileLio.Common.BL.Utils;

namespace MileLio.Common.BL
{
    public partial class CommonFacade
    {        
        /// <summary>
        /// The QueryHelper is required because its context is used directly and is never disposed
        /// here, so the returned order stays attached to it for any later loads.
        /// </summary>
        public Pedido GetPedidoForEdit(EntityID<Pedido> pedidoID, QueryHelper qHelper)
        {
            if(qHelper == null)
            {
                throw new ErrorDeProgramacionException("Se debe pasar un query helper a 'GetPedidoForEdit'");
            }

            MileLioEntities m_ctx = qHelper.GetContext();

            // SingleOrDefault returns null when no order has this ID and throws if more than one
            // row matches. The Include calls bring these references back in the same query.
            Pedido pedido = m_ctx.EmptyPedidoSet
                .Include(x => x.TipoDocumento)
                .Include(x => x.SucursalDestino)
                .Include(x => x.SucursalOrigen)
                .Include(x => x.DepositoDestino)
                .Include(x => x.DepositoOrigen)
                .Include(x => x.VendedorMayorista)
                .Include(x => x.Temporada)
                .Where(x => x.IDDocumento == pedidoID.ID)
                .SingleOrDefault();

            if(pedido == null)
            {
                // Callers must handle a null result for an order that does not exist.
                return null;
            }

            //Se cargan en memoria las listas que no pueden quedar en cache por problemas con el servidor
            m_ctx.CalidadSet.ToList();
            m_ctx.TalleSet.ToList();
            m_ctx.EmptyImpuestoSet.ToList();

            // Loads only what is still missing from the graph the edit needs: branch, dispatch
            // notes, address, the SKU lines' barcodes, values, products and seasons, and the
            // customer.
            m_ctx.LoadPropertiesIfNull(pedido,
                                        x => x.Sucursal,
                                        x => x.Remitos,
                                        x => x.Direccion,
                                        x => x.SKUs[0].SKUEmpresa.CodigosBarras,
                                        x => x.SKUs[0].SKUEmpresa.SKU.Valores,
                                        x => x.SKUs[0].SKUEmpresa.SKU.Producto.ProductosEmpresa,
                                        x => x.SKUs[0].SKUEmpresa.SKU.Producto.ValoresCategoria,
                                        x => x.SKUs[0].SKUEmpresa.SKU.Producto.Temporada,
                                        x => x.Cliente);

            // The dispatch note of each supplied line is loaded in its own call, after the SKU
            // lines from the previous call.
            m_ctx.LoadPropertiesIfNull(pedido, x => x.SKUs[0].RemitoLineasAbastecidas[0].Remito);

            // Other customer types skip the address load.
            if(pedido.Cliente is ClienteMayorista)
            {
                //Se necesita la Direccion1 por la plantilla
                m_ctx.LoadPropertiesIfNull(pedido.Cliente as ClienteMayorista, x => x.DatosEmpresa.Direcciones[0].Direccion);
            }

            return pedido;
        }
        
        public void ActualizarCantidadesANoEnviarEnPedidos(Dictionary<long, double> pedidoSKuCantidades)
        {
            try
            {
                // A new context is used, so the update does not share state with any caller's
                // context.
                using (MileLioEntities ctx = this.CreateNewContext(null)) 
                {
                    StockCommonMgr stockMgr = new StockCommonMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal);
                    stockMgr.ActualizarCantidadesANoEnviarEnPedidos(pedidoSKuCantidades);
                    // The manager saves the line quantities itself before it recomputes each
                    // order's status, so they stay saved if that recomputation throws.
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                // The entity name is passed so the handler can report the failure against Pedido.
                throw BLExceptionHandler.HandleException(ex, typeof(Pedido).Name);
            }
        }

        public long SaveClienteFinalRetail(ClienteFinalRetail e)
        {
            try
            {
                // Leading zeros are stripped before saving. For example, "000123" becomes "123"
                // and "000" becomes an empty string. A null DocumentoIdentidad throws here and
                // goes to the handler.
                using (MileLioEntities ctx = this.CreateNewContext(null))
                {
                    // Trim numeros de documento
                    e.DocumentoIdentidad = e.DocumentoIdentidad.TrimStart('0');

                    if (!e.IDSucursalCreacion.HasValue)
                    {
                        // If the customer has no creation branch and the facade has no Sucursal,
                        // the value stays null.
                        e.IDSucursalCreacion = this.Sucursal?.ID; //Cuando se guarda desde SR se guarda con la sucursal creacion
                    }
                    // ApplyChanges attaches the customer using its tracked state, and SaveChanges
                    // writes it. AcceptChanges then marks it unchanged, so saving it again does
                    // not repeat the same changes. The ID is read after the save so a new customer
                    // returns its stored key.
                    ctx.ApplyChanges(e);
                    ctx.SaveChanges();
                    e.AcceptChanges();
                    return e.ID;
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex, e);
            }
        }

        public List<ClienteMayoristaSelectionData> GetClientesMayoristasByFilters(string codigo, string nombreORazonSocial, string telefono, string rut, bool compareRUTLike = true, bool incluirInactivos = false, QueryHelper qHelper = null)
        {
            MileLioEntities ctx = this.GetContext(qHelper);
            try
            {
                bool incluirClientesOtrasEmpresas = false;

                // The flag stays false unless the installation is multi-company.
                if (this.EsMultiEmpresa)
                {
                    // The parameter is read at the most specific level available: the branch,
                    // otherwise the company, otherwise the commercial group.
                    ISTEntity checkParametro = this.Sucursal ?? (ISTEntity)this.Empresa ?? (ISTEntity)this.GrupoComercial;
                    // The flag is the negation of COMPARTIR_CLIENTES_EMPRESAS.
                    incluirClientesOtrasEmpresas = !GetValorParametro(checkParametro, ParametrosCodes.COMPARTIR_CLIENTES_EMPRESAS).GetBoolean();
                }


                return new ClienteCommonMgr(ctx, CallerUser, Empresa, Sucursal).GetClientesMayoristasByFilters(codigo, nombreORazonSocial, telefono, rut, compareRUTLike, incluirInactivos, incluirClientesOtrasEmpresas);
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
            finally
            {
                DisposeIfNeeded(qHelper, ctx);
            }
        }

        public List<ClienteFinalRetailSelectionData> GetClientesRetailByFilters(string nombreApellido, string documentoIdentidad, string telefono, string rut, string razonSocial, bool compareRUTLike = true, bool incluirInactivos = false, long? tarjetaFidelizacion = null, List<long> idsClientes = null, QueryHelper qHelper = null)
        {
            MileLioEntities ctx = this.GetContext(qHelper);
            try
            {
                bool incluirClientesOtrasEmpresas = false;

                if (this.EsMultiEmpresa)
                {
                    // Same fallback chain and negated parameter as the wholesale search.
                    ISTEntity checkParametro = this.Sucursal ?? (ISTEntity)this.Empresa ?? (ISTEntity)this.GrupoComercial;
                    incluirClientesOtrasEmpresas = !GetValorParametro(checkParametro, ParametrosCodes.COMPARTIR_CLIENTES_EMPRESAS).GetBoolean();
                }

                // The filters are forwarded to the manager, with incluirInactivos placed before
                // compareRUTLike in this call.
                return new ClienteCommonMgr(ctx, CallerUser, Empresa, Sucursal).GetClientesRetailByFilters(nombreApellido, documentoIdentidad, telefono, rut, razonSocial, incluirInactivos, compareRUTLike, tarjetaFidelizacion, idsClientes, incluirClientesOtrasEmpresas);
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
            finally
            {
                DisposeIfNeeded(qHelper, ctx);
            }
        }

        public List<TResult> QuickFind<TData, TResult>(string searchText, int maxResultsCount, ObjectQuery<TData> objectQuery, Func<string, System.Linq.Expressions.Expression<Func<TData, bool>>> getFilter, System.Linq.Expressions.Expression<Func<TData, object>> getSelection, Func<dynamic, TResult> mapResult, QueryHelper qHelper = null)
        where TData : class
        {
            // A null or empty search text returns null, not an empty list, and the query is not
            // run.
            if (String.IsNullOrEmpty(searchText))
            {
                return null;
            }

            MileLioEntities ctx = this.GetContext(qHelper);
            try
            {
                // Filtering by company and deleted rows, the caller's text filter, the projection
                // and Take are composed into one store query. For example, a maxResultsCount of 10
                // fetches at most 10 rows. AsEnumerable then switches to memory, so mapResult runs
                // on each projected row after it is fetched.
                return objectQuery
                        .FilterEmpresaAndBorrados(Empresa)
                        .Where(getFilter(searchText))
                        .Select(getSelection)
                        .Take(maxResultsCount)
                        .AsEnumerable()
                        .Select(mapResult)
                        .ToList();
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

    }

}
