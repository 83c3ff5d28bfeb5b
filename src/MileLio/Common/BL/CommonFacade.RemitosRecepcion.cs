/*
 * Provides the business-facade entry points for remitos: filtered lookups, saving, reception,
 * delivery, and linking a remito to a factura or to a cancellation order. Most methods open their
 * own context through CreateNewContext. GetRemitoOfFactura instead runs on the context of the
 * QueryHelper it is given. SaveRemito and RecepcionarRemito load the stored Remito, merge the
 * caller's copy into it with CopyTo, hand the domain work to DocumentoCommonMgr or StockCommonMgr,
 * and commit inside an explicit connection transaction. After committing, both re-read the stored
 * numbering and print fields and copy the result back onto the caller's object. Receptions that
 * end as RECEPCIONADO_SIN_DIF on a remito tied to a web order also update that order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity.SqlServer;
using System.Data.Entity;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Entities.Utils;

namespace MileLio.Common.BL
{
    using Utils;
    using System.Linq;
    using Model;

    public partial class CommonFacade
    {
        /// <summary>
        /// Single-ID convenience overload: a non-null remitoID becomes a one-element list, while a
        /// null remitoID passes a null list, so no ID restriction is sent to
        /// DocumentoCommonMgr.GetRemitosByFilter.
        /// </summary>
        public List<RemitoSelectionData> GetRemitosByFilter(EntityID<Remito> remitoID, EntityID<Sucursal> idSucursalOrigen,
                                                            EntityID<Deposito> idDepositoOrigen, EntityID<Sucursal> idSucursalDestino,
                                                            EstadoRemito? estado, DateTime? desde, DateTime? hasta,
                                                            EntityID<Cliente> idCliente, EntityID<TipoDocumento> tipoDocID,
                                                            string numeroSerie_Lote = null, EntityID<Deposito> idDepositoDestino = null)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    DocumentoCommonMgr mgr = new DocumentoCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    List<long> remitosID = null;
                    if (remitoID != null)
                    {
                        remitosID = new List<long> {remitoID.ID};
                    }
                    return mgr.GetRemitosByFilter(remitosID, idSucursalOrigen, idDepositoOrigen, idSucursalDestino, estado, desde, hasta, idCliente, tipoDocID,
                                                  numeroSerie_Lote, idDepositoDestino);
                }
            }
            catch (Exception ex)
            {
                // BLExceptionHandler.HandleException returns the exception to throw, so callers
                // get the handler's translated error rather than the raw one.
                throw Common.BL.Utils.BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// List overload that passes remitosID straight through; both overloads build a fresh
        /// context and manager per call and dispose the context before returning.
        /// </summary>
        public List<RemitoSelectionData> GetRemitosByFilter(List<long> remitosID, EntityID<Sucursal> idSucursalOrigen, EntityID<Deposito> idDepositoOrigen,
                                                            EntityID<Sucursal> idSucursalDestino, EstadoRemito? estado, DateTime? desde, DateTime? hasta, EntityID<Cliente> idCliente,
                                                            EntityID<TipoDocumento> tipoDocID, string numeroSerie_Lote = null, EntityID<Deposito> idDepositoDestino = null)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    var mgr = new DocumentoCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    return mgr.GetRemitosByFilter(remitosID, idSucursalOrigen, idDepositoOrigen, idSucursalDestino, estado, desde, hasta, idCliente, tipoDocID,
                                                  numeroSerie_Lote, idDepositoDestino);
                }
            }
            catch (Exception ex)
            {
                throw Common.BL.Utils.BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Runs on the caller's context rather than creating one, so the result stays attached to
        /// the QueryHelper's context; there is no exception translation here.
        /// </summary>
        public Remito GetRemitoOfFactura(EntityID<Factura> facturaID, QueryHelper qHelper)
        {
            if (qHelper == null)
            {
                throw new ErrorDeProgramacionException("Se debe pasar un query helper a 'GetRemitoOfFactura'");
            }

            var qRemitos = from r in qHelper.GetContext().EmptyRemitoSet
                                      .Include(x => x.TipoDocumento)
                           where r.IDFactura == facturaID.ID
                           select r;

            // SingleOrDefault returns null when no remito points at the factura and throws if more
            // than one does.
            return qRemitos.SingleOrDefault();
        }

        /// <summary>
        /// Creates or updates a remito from the caller's copy, attaches it to the current cash
        /// opening when needed, prepares printing in Sales, and finally writes the stored state
        /// back into remitoUI.
        /// </summary>
        public void SaveRemito(Remito remitoUI)
        {
            try
            {
                if (remitoUI == null)
                {
                    throw new ArgumentNullException("remitoUI");
                }
                
                using (var ctx = CreateNewContext())
                {
                    // The connection is opened explicitly so BeginTransaction can run on it; the
                    // several SaveChanges calls below then commit together at tr.Commit, and
                    // disposing the transaction without a commit discards them.
                    if (ctx.Connection.State != ConnectionState.Open)
                    {
                        ctx.Connection.Open();
                    }
                    using (var tr = ctx.Connection.BeginTransaction())
                    {
                        Remito remitoToSave = null;

                        // A new entity starts from an empty Remito; an existing one is reloaded
                        // with its lines, document type and forms so that CopyTo can diff against
                        // them.
                        if (remitoUI.IsNewEntity())
                        {
                            remitoToSave = new Remito();
                        }
                        else
                        {
                            var qRemito = from r in ctx.EmptyRemitoSet.Include(x => x.Lineas)
                                                                      .Include(x => x.TipoDocumento)
                                                                      .Include(x => x.Formularios)
                                          where r.IDDocumento == remitoUI.IDDocumento
                                          select r;

                            remitoToSave = qRemito.SingleOrDefault();
                        }

                        // Only an existing remito can reach this with null, because the branch for
                        // a new remito always assigns an instance.
                        if (remitoToSave == null)
                        {
                            throw new EntityNotFoundException(typeof (Remito), remitoUI.ID);
                        }

                        // The forms list is captured before CopyTo changes remitoToSave, so the
                        // Sales print check further down sees what the stored remito had before
                        // this save.
                        var formulariosFactura = remitoToSave.Formularios.ToList();

                        // CopyTo returns three parts: every entity in the first list is applied to
                        // the context, every entity in the second is deleted, and the third is
                        // applied only when present.
                        var itemLineasyDirEntrega = remitoUI.CopyTo(remitoToSave);
                        itemLineasyDirEntrega.Item1.ForEach(x => ctx.ApplyChanges(x));
                        itemLineasyDirEntrega.Item2.ForEach(x => ctx.DeleteObject(x));
                        
                        if (itemLineasyDirEntrega.Item3 != null)
                        {
                            ctx.ApplyChanges(itemLineasyDirEntrega.Item3);
                        }

                        var mgr = new DocumentoCommonMgr(ctx, CallerUser, Empresa, Sucursal);

                        // The manager's SaveRemito runs after the merge, so it works on the merged
                        // entity before the first SaveChanges.
                        mgr.SaveRemito(remitoToSave);

                        ctx.SaveChanges();

                        // Cash-opening association applies only when a POS is set and the remito
                        // belongs to the current branch.
                        if (Pos != null && remitoToSave.IDSucursal == Sucursal.ID)
                        {
                            //Si es nuevo y no tiene un arqueo de caja aún relacionado, lo asocia. 
                            if (!remitoToSave.IDArqueoApertura.HasValue && remitoUI.IsNewEntity())
                            {
                                var qPos = from p in ctx.EmptyPOSSet
                                           where p.IDPOS == Pos.ID
                                           select p;
                                var pos = qPos.FirstOrDefault();

                                if (pos == null) { 
                                    throw new EntityNotFoundException(typeof(POS), Pos.ID);
                                }

                                var mng = new FacturacionCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                                Tuple<EntityID<ArqueoCaja>, DateTime> aperturaActual = mng.GetAperturaCajaActual(pos);
                                if (aperturaActual == null)
                                {
                                    // With no open cash opening the save fails with Caja_Cerrada,
                                    // and because the commit has not happened, the earlier
                                    // SaveChanges are discarded with the transaction.
                                    throw new BusinessException(ExceptionsMsgs.Caja_Cerrada, ExceptionType.ERROR);
                                }
                                // Tracking is started before the assignment so that the second
                                // SaveChanges records the new IDArqueoApertura.
                                remitoToSave.StartTracking();
                                remitoToSave.IDArqueoApertura = aperturaActual.Item1.ID;
                                ctx.SaveChanges();
                            }
                        }

                        // The print request is prepared only in Sales, for a remito of the current
                        // branch that had no forms before this save, so a remito that already has
                        // forms is not queued again.
                        if (ApplicationHelper.GetCurrentApplication() == ApplicationID.Sales
                            && remitoToSave.IDSucursal == Sucursal.IDSucursal
                            && !formulariosFactura.Any())//Toma el pedido de impresion si es de tipo cliente y la app es sales.
                        {
                            if (Pos == null)
                            {
                                throw new ErrorDeProgramacionException("Pos no puede ser NULL en Sales");
                            }

                            // Uses the loaded TipoDocumento when available, otherwise queries the
                            // mode by IDTipoDocumento; First throws if that type row does not
                            // exist.
                            ModoTipoDocumento? modoTipoDoc = remitoToSave.TipoDocumento != null
                                                                 ? remitoToSave.TipoDocumento.Modo
                                                                 : (from tipo in ctx.EmptyTipoDocumentoSet
                                                                    where tipo.IDTipoDocumento == remitoToSave.IDTipoDocumento
                                                                    select (ModoTipoDocumento) tipo.tModo).First();

                            // Only remitos whose document type is in Cliente mode get a print
                            // request.
                            if (modoTipoDoc == ModoTipoDocumento.Cliente)
                            {
                                new DocumentoCommonMgr(ctx, CallerUser, Empresa, Sucursal)
                                    .PreparePrintDocument(new EntityID<Documento>(remitoToSave.ID),
                                                         remitoToSave.GetReferenceEntityID(x => x.TipoDocumento),
                                                         new EntityID<POS>(Pos.ID), remitoToSave.CantLineas,
                                                         remitoToSave.FechaDocumento,
                                                         remitoToSave.SerieInterna,
                                                         remitoToSave.NumeroInterno, false);
                                ctx.SaveChanges();
                            }
                        }

                        // All writes above become permanent only here; the read-back below happens
                        // after the commit.
                        tr.Commit();

                        // Re-reads these four columns from the database and copies them onto the
                        // tracked entity, so remitoUI receives the stored values rather than what
                        // was in memory.
                        var frm = from r in ctx.EmptyRemitoSet
                                  where r.IDDocumento == remitoToSave.ID
                                  select new
                                  {
                                      NumeroInterno = r.NumeroInterno,
                                      SerieInterna = r.SerieInterna,
                                      FechaImpresion = r.FechaImpresion,
                                      IDPOS = r.IDPOS
                                  };
                        var q = frm.First();
                        remitoToSave.SerieInterna = q.SerieInterna;
                        remitoToSave.NumeroInterno = q.NumeroInterno;
                        remitoToSave.FechaImpresion = q.FechaImpresion;
                        remitoToSave.IDPOS = q.IDPOS;
                        remitoToSave.CopyTo(remitoUI);
                    }
                }
            }
            catch (Exception ex)
            {
                throw Common.BL.Utils.BLExceptionHandler.HandleException(ex, remitoUI);
            }
        }

        /// <summary>
        /// Links a remito to an order by ID with a single SaveChanges and no transaction or
        /// exception translation; when no order matches, FirstOrDefault yields null and
        /// OrdenAnulacion is set to null.
        /// </summary>
        public void AsociarRemitoOrdenAnulacion(long idRemito, long idOrdenAnulucion)
        {
            using (var ctx = CreateNewContext())
            {
                var q = from r in ctx.EmptyRemitoSet
                        where r.IDDocumento == idRemito
                        select r;

                var remito = q.FirstOrDefault();

                var qOrden = from o in ctx.EmptyOrdenSet
                             where o.IDOrden == idOrdenAnulucion
                             select o;

                var orden = qOrden.FirstOrDefault();

                remito.OrdenAnulacion = orden;

                ctx.SaveChanges();
            }
        }

        /// <summary>
        /// Marks the whole remito as received through StockCommonMgr. It then saves, reloads the
        /// remito to see the state that reception produced, and updates the web order when the
        /// remito ended without differences.
        /// </summary>
        public void RecepcionarRemitoCompleto(EntityID<Remito> remitoID, EntityID<Usuario> idUsuarioRecepcion)
        {
            using (var ctx = CreateNewContext())
            {
                var mgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);

                mgr.RecepcionarRemitoCompleto(remitoID, idUsuarioRecepcion, false);
                ctx.SaveChanges();

                var q = from r in ctx.EmptyRemitoSet
                        where r.IDDocumento == remitoID.ID
                        select r;

                var remito = q.FirstOrDefault();

                // The final web-order line is added before the web order's status is updated, and
                // neither step runs unless the state is RECEPCIONADO_SIN_DIF and the remito is
                // linked to a web order.
                if(remito.EstadoRemito == EstadoRemito.RECEPCIONADO_SIN_DIF && RemitoAsociadoOrdenWeb(remitoID))
                {
                    AgregarLineaRemitoFinalOrdenWeb(remitoID);
                    UpdateEstadoOrdenWebEnCambioRemito(remitoID);
                }
            }
        }

        /// <summary>
        /// Records a reception from the caller's edited remito at the given location, inside a
        /// transaction, then performs the web-order follow-up and copies the stored state back to
        /// remitoUI.
        /// </summary>
        public void RecepcionarRemito(Remito remitoUI, EntityID<DepositoUbicacion> idDepositoUbicacion, EntityID<Usuario> idUsuarioRecepcion)
        {

            try
            {
                if (remitoUI == null)
                {
                    throw new ArgumentNullException("remitoUI");
                }
                // Reception needs a stored remito, so a new entity is rejected before any context
                // is opened.
                if (remitoUI.IsNewEntity())
                {
                    throw new ErrorDeProgramacionException("No se puede recepcionar un remito nuevo.");
                }
                using (var ctx = CreateNewContext())
                {
                    if (ctx.Connection.State != ConnectionState.Open)
                    {
                        ctx.Connection.Open();
                    }
                    using (var transaction = ctx.Connection.BeginTransaction())
                    {

                        var qRemito = from r in ctx.EmptyRemitoSet.Include(x => x.Lineas)
                                      where r.IDDocumento == remitoUI.IDDocumento
                                      select r;

                        Remito remitoToSave = qRemito.SingleOrDefault();

                        if (remitoToSave == null)
                        {
                            throw new EntityNotFoundException(typeof(Remito), remitoUI.ID);
                        }

                        // The three parts of the CopyTo result are handled in the same way as in
                        // SaveRemito before the stock manager sees the remito.
                        var itemLineasyDirEntrega = remitoUI.CopyTo(remitoToSave);
                        itemLineasyDirEntrega.Item1.ForEach(x => ctx.ApplyChanges(x));
                        itemLineasyDirEntrega.Item2.ForEach(x => ctx.DeleteObject(x));

                        if (itemLineasyDirEntrega.Item3 != null)
                        {
                            ctx.ApplyChanges(itemLineasyDirEntrega.Item3);
                        }

                        var mgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);

                        // The last argument tells StockCommonMgr whether the remito carries a web
                        // order ID.
                        mgr.RecepcionarRemito(remitoToSave, idDepositoUbicacion, idUsuarioRecepcion, remitoUI.IDOrdenWeb.HasValue);
                        new DocumentoCommonMgr(ctx, CallerUser, Empresa, Sucursal).SaveRemito(remitoToSave);

                        ctx.SaveChanges();

                        // The web-order updates below run after this commit, so a failure in them
                        // leaves the reception already stored.
                        transaction.Commit();

                        if (remitoToSave.EstadoRemito == EstadoRemito.RECEPCIONADO_SIN_DIF && RemitoAsociadoOrdenWeb(remitoToSave.GetEntityID()))
                        {
                            AgregarLineaRemitoFinalOrdenWeb(remitoToSave.GetEntityID());
                            UpdateEstadoOrdenWebEnCambioRemito(remitoToSave.GetEntityID());
                        }

                        // Same read-back as in SaveRemito: numbering, print date and POS are read
                        // from the database before copying to remitoUI.
                        var frm = from r in ctx.EmptyRemitoSet
                                  where r.IDDocumento == remitoToSave.ID
                                  select new
                                  {
                                      NumeroInterno = r.NumeroInterno,
                                      SerieInterna = r.SerieInterna,
                                      FechaImpresion = r.FechaImpresion,
                                      IDPOS = r.IDPOS
                                  };
                        var q = frm.First();
                        remitoToSave.SerieInterna = q.SerieInterna;
                        remitoToSave.NumeroInterno = q.NumeroInterno;
                        remitoToSave.FechaImpresion = q.FechaImpresion;
                        remitoToSave.IDPOS = q.IDPOS;
                        remitoToSave.CopyTo(remitoUI);
                    }
                }

            }
            catch (Exception ex)
            {
                throw Common.BL.Utils.BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Delivers a remito's lines from the given locations, or from the origin deposit's default
        /// location when no locations are passed, then refreshes the linked pedido's state.
        /// </summary>
        public void EntregarRemito(EntityID<Remito> idRemito, List<ArticuloRemito> ubicaciones, EntityID<Usuario> idUsuarioEntrega)
        {

            try
            {
                if (idRemito == null)
                {
                    throw new ArgumentNullException("idRemito");
                }
      
                using (var ctx = CreateNewContext())
                {
                    var qRemito = from r in ctx.EmptyRemitoSet.Include(x => x.Lineas)
                                  where r.IDDocumento == idRemito.ID
                                  select r;

                    Remito remitoToSave = qRemito.SingleOrDefault();

                    if (remitoToSave == null)
                    {
                        throw new EntityNotFoundException(typeof(Remito), idRemito.ID);
                    }

                    List<Tuple<long, long>> ubicacionesLoc;
                    if (ubicaciones == null)
                    {
                        // Loads DepositoOrigen and its UbicacionDefault only if they are not
                        // loaded yet; IDUbicacionDefault.Value throws when the deposit has no
                        // default location.
                        ctx.LoadPropertiesIfNull(remitoToSave, x => x.DepositoOrigen.UbicacionDefault);

                        ubicacionesLoc = remitoToSave.Lineas
                            .Select(x => new Tuple<long, long>(remitoToSave.DepositoOrigen.IDUbicacionDefault.Value, x.ID)).ToList();
                    }
                    else
                    {
                        // Each pair is built as (location ID, line ID), the same order as in the
                        // default case above.
                        ubicacionesLoc = ubicaciones
                            .Select(x => new Tuple<long, long>(x.Ubicacion.ID, x.Linea.ID)).ToList();
                    }

                    var mgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);

                    mgr.EntregarRemito(remitoToSave,ubicacionesLoc, idUsuarioEntrega);
                  
                    // This SaveChanges stores the delivery before the stored procedure runs; there
                    // is no surrounding transaction, so the two are not committed together.
                    ctx.SaveChanges();

                    // The pedido state procedure runs only for remitos linked to a pedido, passing
                    // that pedido's ID as an Int64 input parameter.
                    if (remitoToSave.IDPedido.HasValue)
                    {
                        ctx.ExecuteStoreProcedure("SP_UPDATE_ESTADO_PEDIDO", 30,
                                                  new StoredProcedureParameter("ID_PEDIDO",
                                                                               remitoToSave.IDPedido.Value,
                                                                               DbType.Int64, false, ParameterDirection.Input));
                    }
                }

            }
            catch (Exception ex)
            {
                throw Common.BL.Utils.BLExceptionHandler.HandleException(ex);
            }
        }
    }
}
