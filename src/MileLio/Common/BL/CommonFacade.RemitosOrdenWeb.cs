/*
 * Builds and queries web-order (OrdenWeb) data for the facade: stock-transfer remitos, deposit
 * lookups, branch locations and client notification mail. Most public methods open a new context
 * on the main server connection, do their work through OrdenWebCommonMgr or direct entity sets,
 * and rethrow failures through BLExceptionHandler. Remitos are produced in two stages. First, one
 * pre-remito is made per origin branch, moving that branch's lines to the pickup branch. Second,
 * when pickup and billing branches differ, a confirmed final remito moves the pickup branch's own
 * lines to the billing branch and is recorded on the order as IDRemitoFinal.
 * GeneratePreRemitosForWebOrder runs both stages, while GenerateSoloPreRemitosForWebOrder and
 * GenerateRemitoFinalForWebOrder each run one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Linq.Expressions;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Data.Entity.Core.Objects;
using MileLio.Entities;
using MileLio.Common.BL.Utils;
using MileLio.Commons.Utils;
using System.Security.Cryptography;
using System.Net.Mail;
using MileLio.Common.BL.Model;
using System.Data.SqlTypes;
using Microsoft.Extensions.Logging;
using System.Net.Http;
using System.Data.Entity;
using MileLio.Common.Utils;

namespace MileLio.Common.BL
{
    public partial class CommonFacade
    {
        /// <summary>
        /// Opens a context on the main server connection, builds an OrdenWebCommonMgr with the
        /// caller's user, empresa and sucursal, and returns the manager's answer; any exception is
        /// replaced by whatever BLExceptionHandler.HandleException returns.
        /// </summary>
        public bool SucursalDestinoLineasSinReservarOrdenWeb(EntityID<OrdenWeb> entityID)
        {
            try
            {
                string connectionString = GetMainServerConnectionString();
                using (MileLioEntities MileLioContext = CreateNewContext(connectionString))
                {
                    return new OrdenWebCommonMgr(MileLioContext, CallerUser, Empresa, Sucursal).SucursalDestinoLineasSinReservar(entityID);
                }

            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public List<OrdenWeb> GetOrdenesWebAsociadas(IEnumerable<EntityID<OrdenWeb>> idsOrden)
        {
            try
            {
                string connectionString = GetMainServerConnectionString();
                using (MileLioEntities MileLioContext = CreateNewContext(connectionString))
                {
                    // The list is built inside the using block and returned after the context is
                    // disposed.
                    var result = new OrdenWebCommonMgr(MileLioContext, CallerUser, Empresa, Sucursal).GetOrdenesWebAsociadas(idsOrden);
                    return result;
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public void UpdateEstadoOrdenWebEnCambioRemito(EntityID<Remito> idremito)
        {
            try
            {
                string connectionString = GetMainServerConnectionString();
                using (MileLioEntities MileLioContext = CreateNewContext(connectionString))
                {
                    new OrdenWebCommonMgr(MileLioContext, CallerUser, Empresa, Sucursal).UpdateEstadoOrdenWebEnCambioRemito(idremito);
                    // Whatever the manager changes on this context is only written to the database
                    // by this SaveChanges, before the context is disposed.
                    MileLioContext.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Sends the same content to the client address either way; esDelivery only picks the
        /// subject, and asyncCompleted is handed straight to MailUtils.SendMail.
        /// </summary>
        public void EnviarMailOrdenWeb(string mailCliente, bool esDelivery, string content, MailConfig mailConfig, MailUtils.AsyncMailSendCompleted asyncCompleted)
        {
            if (esDelivery)
            {
                MailUtils.SendMail(mailConfig, mailCliente, "Orden Web - Orden preparada para Delivery", content, true, null, asyncCompleted);
            }
            else
            {
                MailUtils.SendMail(mailConfig, mailCliente, "Orden Web - A Retirar", content, true, null, asyncCompleted);
            }
        }


        public virtual Dictionary<long, Tuple<decimal?, decimal?>> GetUbicacionesSucursalesForWebOrderEditing()
        {
            try
            {
                string connectionString = GetMainServerConnectionString();
                using (MileLioEntities MileLioContext = CreateNewContext(connectionString))
                {
                    // The dictionary comes as is from GetBranchUbication; the method is virtual,
                    // so a subclass can supply it instead.
                    var result = new OrdenWebCommonMgr(MileLioContext, CallerUser, Empresa, Sucursal).GetBranchUbication();
                    return result;
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Runs both stages: saved pre-remitos toward the pickup branch, then a saved and confirmed
        /// final remito toward the billing branch, and returns them in that order. Pre-remito lines
        /// get their IDRemito set on the caller's own OrdenWebLinea objects.
        /// </summary>
        public List<Remito> GeneratePreRemitosForWebOrder(EntityID<OrdenWeb> ordenWebID, List<OrdenWebLinea> lineas, EntityID<Sucursal> sucursalRetiro, List<CategoriaProducto> categoriasProducto, QueryHelper qHelper = null, string nroOrden = null)
        {
            try
            {
                var remitos = new List<Remito>();
                //crear los pre-remitos 
                foreach (var y in lineas.GroupBy(x => x.IDSucursalOrigen))
                {
                    // Lines with no origin branch are grouped under a null key and skipped, so
                    // they get no pre-remito.
                    if (y.Key.HasValue)
                    {
                        // A group whose origin is already the pickup branch needs no transfer. For
                        // example, with lines from branches 3, 3 and 5 and pickup 5, only one
                        // remito is made: 3→5, with two lines.
                        if (sucursalRetiro.ID != (int)y.Key.Value)
                        {
                            var remitoAux = CreateRemitoOrdenWeb(ordenWebID, new EntityID<Sucursal>((int)y.Key.Value), sucursalRetiro, y.ToList(), qHelper, categoriasProducto, nroOrden: nroOrden);
                            // IDEmpresa comes from the pickup branch's company. This is separate
                            // from the Empresa object that CreateRemitoOrdenWeb assigned from the
                            // facade.
                            remitoAux.IDEmpresa = GetSucursalForWebOrder(sucursalRetiro).IDEmpresa;
                            SaveRemito(remitoAux);
                            // Runs after SaveRemito, so each line takes the remito's IDDocumento
                            // as it stands after saving. y.ToList copies the list but not the line
                            // objects, so the caller's lines are changed.
                            y.ToList().ForEach(x => x.IDRemito = remitoAux.IDDocumento);
                            remitos.Add(remitoAux);
                        }
                    }
                }
                string connectionString = GetMainServerConnectionString();
                using (MileLioEntities MileLioContext = CreateNewContext(connectionString))
                {
                    // Reads only the billing branch of the order. If the order has none, or no
                    // such order exists, the facade's current Sucursal is used instead.
                    var sucursalFacturacion = MileLioContext.GetEmptyOrdenWebSet().Where(x => x.IDOrdenWeb == ordenWebID.ID).Select(x => x.IDSucursalFacturacion).FirstOrDefault();
                    var sucursalfacturacion = sucursalFacturacion.HasValue ? sucursalFacturacion.Value : Sucursal.IDSucursal;
                    // When pickup and billing are the same branch, no final remito is made and the
                    // order is not touched.
                    if (sucursalRetiro.ID != sucursalfacturacion)
                    {
                        // Keeps only lines that originate at the pickup branch; lines transferred
                        // in from other branches are not included. For example, with billing 1 and
                        // pickup 5, only origin-5 lines go on the 5→1 remito.
                        var articulosRetiroAux = lineas.Where(x => x.IDSucursalOrigen != sucursalfacturacion).Where(x => x.IDSucursalOrigen == sucursalRetiro.ID).ToList();
                        // Since nroOrden is null and remitoFinal is true, the description becomes
                        // "OMS Remito Auto " with nothing after it.
                        var remitoRetiroAux = CreateRemitoOrdenWeb(ordenWebID, sucursalRetiro, new EntityID<Sucursal>(sucursalfacturacion), articulosRetiroAux, qHelper, categoriasProducto, remitoFinal: true, nroOrden: null);
                        remitoRetiroAux.IDEmpresa = GetSucursalForWebOrder(sucursalRetiro).IDEmpresa;
                        SaveRemito(remitoRetiroAux);
                        // Unlike pre-remitos, which are only saved, the final remito is confirmed
                        // right after saving.
                        ConfirmarRemito(remitoRetiroAux, true);
                        remitos.Add(remitoRetiroAux);
                        // The order is re-read on this context so that IDRemitoFinal can be
                        // applied and saved.
                        var ordenAux = MileLioContext.GetEmptyOrdenWebSet().Where(x => x.IDOrdenWeb == ordenWebID.ID).FirstOrDefault();
                        ordenAux.IDRemitoFinal = remitoRetiroAux.IDDocumento;
                        MileLioContext.ApplyChanges(ordenAux);
                        MileLioContext.SaveChanges();
                    }
                }
                return remitos;
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Same per-origin pre-remito stage as GeneratePreRemitosForWebOrder. It makes no final
        /// remito and does not read or update the order.
        /// </summary>
        public List<Remito> GenerateSoloPreRemitosForWebOrder(EntityID<OrdenWeb> ordenWebID, List<OrdenWebLinea> lineas, EntityID<Sucursal> sucursalRetiro, List<CategoriaProducto> categoriasProducto, QueryHelper qHelper = null, string nroOrden = null)
        {
            try
            {
                var remitos = new List<Remito>();
                //crear los pre-remitos 
                foreach (var y in lineas.GroupBy(x => x.IDSucursalOrigen))
                {
                    if (y.Key.HasValue)
                    {
                        if (sucursalRetiro.ID != (int)y.Key.Value)
                        {
                            var remitoAux = CreateRemitoOrdenWeb(ordenWebID, new EntityID<Sucursal>((int)y.Key.Value), sucursalRetiro, y.ToList(), qHelper, categoriasProducto, nroOrden: nroOrden);
                            remitoAux.IDEmpresa = GetSucursalForWebOrder(sucursalRetiro).IDEmpresa;
                            SaveRemito(remitoAux);
                            y.ToList().ForEach(x => x.IDRemito = remitoAux.IDDocumento);
                            remitos.Add(remitoAux);
                        }
                    }
                }
                return remitos;
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Second stage alone. It returns null when pickup equals billing. Unlike its siblings it
        /// has no try/catch, so exceptions reach the caller without passing through
        /// BLExceptionHandler.
        /// </summary>
        public Remito GenerateRemitoFinalForWebOrder(EntityID<OrdenWeb> ordenWebID, List<OrdenWebLinea> lineas, EntityID<Sucursal> sucursalRetiro, List<CategoriaProducto> categoriasProducto, QueryHelper qHelper = null, string nroOrden = null)
        {
            string connectionString = GetMainServerConnectionString();
            Remito remitoRetiroAux = null;
            using (MileLioEntities MileLioContext = CreateNewContext(connectionString))
            {
                var sucursalFacturacion = MileLioContext.GetEmptyOrdenWebSet().Where(x => x.IDOrdenWeb == ordenWebID.ID).Select(x => x.IDSucursalFacturacion).FirstOrDefault();
                var sucursalfacturacion = sucursalFacturacion.HasValue ? sucursalFacturacion.Value : Sucursal.IDSucursal;
                if (sucursalRetiro.ID != sucursalfacturacion)
                {
                    var articulosRetiroAux = lineas.Where(x => x.IDSucursalOrigen != sucursalfacturacion).Where(x => x.IDSucursalOrigen == sucursalRetiro.ID).ToList();
                    remitoRetiroAux = CreateRemitoOrdenWeb(ordenWebID, sucursalRetiro, new EntityID<Sucursal>(sucursalfacturacion), articulosRetiroAux, qHelper, categoriasProducto, remitoFinal: true, nroOrden: null);
                    remitoRetiroAux.IDEmpresa = GetSucursalForWebOrder(sucursalRetiro).IDEmpresa;
                    SaveRemito(remitoRetiroAux);
                    ConfirmarRemito(remitoRetiroAux, true);
                    var ordenAux = MileLioContext.GetEmptyOrdenWebSet().Where(x => x.IDOrdenWeb == ordenWebID.ID).FirstOrDefault();
                    ordenAux.IDRemitoFinal = remitoRetiroAux.IDDocumento;
                    MileLioContext.ApplyChanges(ordenAux);
                    MileLioContext.SaveChanges();
                }
            }
            return remitoRetiroAux;
        }

        public Dictionary<long, List<Deposito>> GetDepositosForWebOrder(List<EntityID<Sucursal>> sucursales)
        {
            try
            {
                string connectionString = GetMainServerConnectionString();
                using (MileLioEntities MileLioContext = CreateNewContext(connectionString))
                {
                    var idsucursales = sucursales.Select(x => x.ID);
                    // Only non-deleted deposits of the given branches are read, grouped by branch
                    // ID. A branch with no such deposit is absent from the dictionary rather than
                    // mapped to an empty list.
                    var depositos = MileLioContext.EmptyDepositoSet.Where(x => x.Borrado == false).Where(x => idsucursales.Contains(x.IDSucursal)).GroupBy(x => x.IDSucursal).ToDictionary(y => y.Key, y => y.ToList());
                    return depositos;
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public EntityID<Deposito> GetDepositoVentasSucursal(EntityID<Sucursal> sucursal)
        {
            try
            {
                string connectionString = GetMainServerConnectionString();
                using (MileLioEntities MileLioContext = CreateNewContext(connectionString))
                {
                    // If no non-deleted branch has this ID, FirstOrDefault yields null and reading
                    // IDDepositoVentas throws, which the catch then passes to the handler. The
                    // nullable deposit ID goes through IDsHelper.CeroIfNull before it is wrapped.
                    var depositoId = MileLio.Entities.IDsHelper.CeroIfNull(MileLioContext.EmptySucursalSet.Where(x => x.Borrado == false).Where(x => x.IDSucursal == sucursal.ID).FirstOrDefault().IDDepositoVentas);
                    return new EntityID<Deposito>(depositoId);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        private Sucursal GetSucursalForWebOrder(EntityID<Sucursal> sucursalOrigenID)
        {
            try
            {
                // Unlike the public methods, this uses CreateNewContext() without the main server
                // connection string.
                using (MileLioEntities MileLioContext = CreateNewContext())
                {
                    // Eager-loads the sales deposit with its default location, plus the company
                    // with its currency, so these stay readable after the context is disposed.
                    // Returns null if the branch is not found.
                    var so = MileLioContext.GetEmptySucursalSet().Include(x => x.DepositoVentas)
                                                                 .Include(x => x.DepositoVentas.UbicacionDefault)
                                                                 .Include(x => x.Empresa)
                                                                 .Include(x => x.Empresa.Moneda)
                                                                 .Where(x => x.IDSucursal == sucursalOrigenID.ID)
                                                                 .FirstOrDefault();
                    return so;
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        private SKUEmpresa GetSKUForWebOrder(EntityID<SKUEmpresa> skuID)
        {
            try
            {
                using (MileLioEntities MileLioContext = CreateNewContext())
                {
                    // Eager-loads the product with its cost and tax, plus the SKU's own cost, for
                    // use by CreateRemitoLinea after disposal.
                    var sku = MileLioContext.GetEmptySKUEmpresaSet()
                                            .Include(x => x.ProductoEmpresa)
                                            .Include(x => x.ProductoEmpresa.Costo)
                                            .Include(x => x.ProductoEmpresa.Impuesto)
                                            .Include(x => x.Costo)
                                            .Where(x => x.IDSKUEmpresa == skuID.ID)
                                            .FirstOrDefault();
                    return sku;
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }


        /// <summary>
        /// Builds an unsaved Remito from origin to destination with one RemitoLinea per order line.
        /// Callers set IDEmpresa and save it themselves.
        /// </summary>
        public Remito CreateRemitoOrdenWeb(EntityID<OrdenWeb> ordenWebID, EntityID<Sucursal> sucursalOrigenID, EntityID<Sucursal> sucursalDestinoID, List<OrdenWebLinea> articulos, QueryHelper qHelper, List<CategoriaProducto> categoriasProducto, bool remitoFinal = false, string nroOrden = null)
        {
            // Passed unchanged to CreateRemitoLinea for every line.
            int impuestoIVA = 22;
            var remito = new Remito();
            remito.Empresa = this.Empresa;
            // Estimated arrival is the floor of tomorrow's date, taken from FechaActual.
            remito.FechaEstimadaArribo = DateTimeUtil.GetDateFloor(FechaActual().AddDays(1));
            remito.FechaDocumento = FechaActual();
            Sucursal sOrigen = GetSucursalForWebOrder(sucursalOrigenID);
            Sucursal sDestino = GetSucursalForWebOrder(sucursalDestinoID);
            // The same document type is used for pre-remitos and final remitos.
            remito.IDTipoDocumento = GetTipoDocumentoRemitoFinalOrdenWeb();
            // .Value throws if either branch has no sales deposit. The same applies if a branch
            // was not found, since sOrigen or sDestino is then null.
            remito.IDDepositoOrigen = sOrigen.IDDepositoVentas.Value; //el de ventas
            remito.IDDepositoDestino = sDestino.IDDepositoVentas.Value; // provisorio
            remito.IDDireccionDestino = sDestino.IDDireccion; 
            remito.IDOrdenWeb = ordenWebID.ID;
            remito.IDSucursal = sOrigen.IDSucursal; //sucursal donde se genera el remito
            // With nroOrden "123" a pre-remito gets "OMS: 123". The remitoFinal branch below
            // overwrites any description set here.
            if (nroOrden != null)
            {
                remito.Descripcion = "OMS: " + nroOrden;
            }
            if (remitoFinal)
            {
                remito.Descripcion = "OMS Remito Auto " + nroOrden;
            }
            TrackableCollection<ArticuloRemito> articulosRemito = new TrackableCollection<ArticuloRemito>();
            TrackableCollection <RemitoLinea> lineasRemito = new TrackableCollection <RemitoLinea>();
            foreach (var y in articulos)
            {
                // Each line opens its own context to load its SKU, so n lines make n SKU queries.
                SKUEmpresa skuEmpresa = GetSKUForWebOrder(new EntityID<SKUEmpresa>(y.IDSKUEmpresa));
                // Cantidad must have a value, or .Value throws.
                RemitoLinea linea = CreateRemitoLinea(sOrigen, skuEmpresa, remito, y.Cantidad.Value, categoriasProducto, qHelper, impuestoIVA);
                ArticuloRemito articulo = new ArticuloRemito(linea, articulosRemito);
                // Every article is placed at the default location of the destination's sales
                // deposit.
                articulo.Ubicacion = sDestino.DepositoVentas.UbicacionDefault;
                articulosRemito.Add(articulo);
                lineasRemito.Add(linea);
            }
            remito.Lineas = lineasRemito;
            return remito;
        }

        /// <summary>
        /// Reads the ID_REMITO_DEFAULT row of Parametros_OMS. An empty result makes Rows[0] throw.
        /// A value that is not a string, or does not parse as a long, yields 0.
        /// </summary>
        public virtual long GetTipoDocumentoRemitoFinalOrdenWeb()
        {
            DataTable dt = this.ExecuteSelectSQL("select Valor_Parametro from Parametros_OMS where Nombre_Parametro = 'ID_REMITO_DEFAULT'");
            long resultado = 0;
            long.TryParse(dt.Rows[0]["Valor_Parametro"] as string, out resultado);
            return resultado;
        }
    }
}
