/*
 * Provides invoicing operations for the current branch and point of sale. It covers order-price
 * and partial-delivery lookups, payment plans, loyalty cards, branches that accept vouchers, and
 * the suspend, resume, replicate, delete and rollback steps of an invoice's life. Most read
 * methods follow one pattern: get a context with GetContext(qHelper), delegate to FacturacionMgr
 * or FacturacionCommonMgr built from CallerUser, Sucursal and Pos or Empresa, pass exceptions
 * through BLExceptionHandler.HandleException, and call DisposeIfNeeded in finally. Methods that
 * write open their own context with CreateNewContext and call SaveChanges after the manager has
 * staged its changes. ReanudarFactura and ReplicarFactura both start from CloneFactura, which
 * loads an invoice, clones it and resets its identity so the copy can be saved as a new document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using MileLio.Common.BL;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Common.BL.ParamObjects;
using MileLio.Common.BL.Utils;
using MileLio.Entities.Utils;
using System.Text.RegularExpressions;
using System.Data.Entity;

namespace MileLio.Branch.BL
{
    public partial class BranchFacade : CommonFacade
    {
        /// <summary>
        /// Projects the order's lines into a map from IDSKUEmpresa to PrecioUnitario. An order with
        /// no lines gives an empty dictionary. If the same IDSKUEmpresa appears on two lines,
        /// ToDictionary throws ArgumentException.
        /// </summary>
        public Dictionary<long, decimal> GetPreciosOrdenSKU(long idOrden, QueryHelper qHelper = null)
        {
            var ctx = GetContext(qHelper);
            // There is no catch here, so query exceptions reach the caller directly instead of
            // going through BLExceptionHandler.
            try
            {
                return ctx.EmptyOrdenSKUSet
                    .Where(x => x.IDOrden == idOrden)
                    .Select(x => new { IDSKUEmpresa = x.IDSKUEmpresa, PrecioUnitario = x.PrecioUnitario })
                    .ToDictionary(x => x.IDSKUEmpresa, x => x.PrecioUnitario);
            }
            finally
            {
                DisposeIfNeeded(qHelper, ctx);
            }
        }

        /// <summary>
        /// Returns true as soon as at least one partial delivery order has this invoice as its
        /// IDFacturaCompraTerceros. Any() stops at the first match instead of counting rows. Like
        /// the previous method, it has no catch block.
        /// </summary>
        public bool ExisteOrdenParcialAsociada(long idFactura, QueryHelper qHelper = null)
        {
            var ctx = GetContext(qHelper);
            try
            {
                return ctx.EmptyOrdenEntregaParcialSet
                    .Where(x => x.IDFacturaCompraTerceros == idFactura)
                    .Any();
            }
            finally
            {
                DisposeIfNeeded(qHelper, ctx);
            }
        }

        public ReturnFacturacion GetReturnFactura(Factura factura, TarjetaFidelizacion tarjetaFidelizacion, QueryHelper qHelper = null)
        {
            var ctx = GetContext(qHelper);
            try
            {
                // Reads factura.TipoDocumento.EsDevolucion to tell the manager whether the invoice
                // is a return. A null factura or an unloaded TipoDocumento throws inside the try,
                // and that exception is then wrapped by the handler.
                return new FacturacionMgr(ctx, CallerUser, Sucursal, Pos).GetReturnFactura(factura, tarjetaFidelizacion, factura.TipoDocumento.EsDevolucion, false);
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

        public bool CheckMediosPagoHabilitadosForFacturacion(QueryHelper qHelper = null)
        {
            var ctx = GetContext(qHelper);
            try
            {
                // The check is done entirely by FacturacionMgr for the current Sucursal and Pos;
                // this wrapper only manages the context and exception handling.
                return new FacturacionMgr(ctx, CallerUser, Sucursal, Pos).CheckMediosPagoHabilitadosForFacturacion();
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

        public List<PlanPagos> GetPlanesPagoSucursal(QueryHelper qHelper = null)
        {
            var ctx = GetContext(qHelper);
            try
            {
                // Scopes the plans to the current branch through Sucursal.GetEntityID().
                return new FacturacionCommonMgr(ctx, CallerUser, Empresa, Sucursal).GetPlanesPagoSucursal(Sucursal.GetEntityID());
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

        public List<Tuple<TarjetaCredito, Banco, List<object>>> GetPlanesYPromosHabilitadasSucursal(QueryHelper qHelper = null)
        {
            var ctx = GetContext(qHelper);
            try
            {
                // Builds the branch id from Sucursal.ID here instead of GetEntityID(); both forms
                // name the current branch. Each tuple pairs a card and bank with a list of plan or
                // promotion objects.
                return new FacturacionCommonMgr(ctx, CallerUser, Empresa, Sucursal).GetPlanesYPromosHabilitadasSucursal(new EntityID<Sucursal>(Sucursal.ID), false);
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

        public List<Sucursal> SucursalesAutorizadasRecepcionVale(QueryHelper qHelper = null)
        {
            var ctx = GetContext(qHelper);
            try
            {
                // Returns the branches the manager allows to receive vouchers.
                return new FacturacionMgr(ctx, CallerUser, Sucursal, Pos).SucursalesAutorizadasRecepcionVale();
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

        public bool SucursalAutorizadaRecepcionVale(EntityID<Sucursal> idSucursal, QueryHelper qHelper = null)
        {
            var ctx = GetContext(qHelper);
            try
            {
                // Answers the same question for a single branch id.
                return new FacturacionMgr(ctx, CallerUser, Sucursal, Pos).SucursalAutorizadaRecepcionVale(idSucursal);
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

        public FidelizacionCliente GetTarjetaFidelizacion(ClienteRetail cliente, QueryHelper qHelper = null)
        {
            var ctx = GetContext(qHelper);
            try
            {
                // Looks up the customer's loyalty card through FacturacionMgr.
                return new FacturacionMgr(ctx, CallerUser, Sucursal, Pos).GetTarjetaFidelizacion(cliente);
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

        public long SuspenderFactura(Factura factura)
        {
            try
            {
                // Opens a fresh context rather than a shared one, so the suspension is saved on
                // its own by the SaveChanges below.
                using (var ctx = CreateNewContext())
                {
                    // The manager works on the clone, so whatever it changes or attaches is the
                    // copy and not the caller's instance. TipoDocumento is passed separately from
                    // the original.
                    var facturaCloned = factura.Clone(false);
                    new FacturacionMgr(ctx, CallerUser, Sucursal, Pos).SuspenderFactura(facturaCloned, factura.TipoDocumento);
                    ctx.SaveChanges();

                    // The ID is read only after SaveChanges, so it is the ID of the saved clone
                    // and not of the argument.
                    return facturaCloned.ID;
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public List<FacturaSelectionData> GetFacturasForReaundacion(TipoDocumento tipoDocumento, Moneda moneda)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    // Lists suspended invoices of the given document type and currency that can be
                    // resumed, using a context owned by this method.
                    return new FacturacionCommonMgr(ctx, CallerUser, Empresa, Sucursal).GetFacturasForReanudacion(tipoDocumento, moneda);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public Factura ReanudarFactura(EntityID<Factura> idFactura, List<CategoriaProducto> allCategorias, bool deleteFacturaSuspendida, QueryHelper qHelper = null)
        {
            var ctx = GetContext(qHelper);
            try
            {
                // Works on a clone, so the suspended invoice stays untouched unless
                // deleteFacturaSuspendida asks for it to be deleted.
                var factura = CloneFactura(idFactura, allCategorias, qHelper);

                // A clone of a non-suspended invoice is rejected with a BusinessException, which
                // then goes through the handler.
                if (!factura.Suspendida)
                {
                    throw new BusinessException("La factura {0} no está suspendida".FormatString(idFactura.ID), ExceptionType.ERROR);
                }

                // Turns the clone into a new, unsaved document attached to this POS, to the
                // currently open cash session (Item1 of GetAperturaCajaActual) and to today's
                // date.
                factura.IDDocumento = 0;
                factura.Serie = false;
                factura.IDPOS = Pos.ID;
                factura.IDArqueoApertura =GetAperturaCajaActual().Item1.ID;
                factura.FechaDocumento = FechaActual();
                factura.Suspendida = false;

                // A due date already in the past is moved to the new document date. For example, a
                // due date of yesterday becomes FechaDocumento, while one due tomorrow is kept.
                // Because DateTime.Today is midnight, a due date of today is also kept.
                if (factura.FechaVencimiento < DateTime.Today)
                {
                    factura.FechaVencimiento = factura.FechaDocumento;
                }

                // The deletion uses its own context and its own SaveChanges. The suspended invoice
                // is therefore removed right away, independently of when or whether the caller
                // saves the returned copy.
                if (deleteFacturaSuspendida)
                {
                    using (var ctx2 = CreateNewContext())
                    {
                        // Obtengo la factura
                        var facturaSuspendida = ctx2.EmptyFacturaSet
                            .Include(x => x.ValeVendido)
                            .Single(x => x.IDDocumento == idFactura.ID);

                        //LLeno los datos que va a necesitar la anulación para determinar las acciones a ejecutar
                        ctx2.LoadPropertiesIfNull(facturaSuspendida, x => x.Lineas[0].PromocionesAplicadas);

                        // Remitos must be loaded so they can be checked and unlinked below.
                        ctx2.LoadPropertiesIfNull(facturaSuspendida, x => x.Remitos);

                        // The sold voucher is a separate entity and is deleted explicitly together
                        // with the invoice.
                        if (facturaSuspendida.ValeVendido != null)
                        {
                            ctx2.DeleteObject(facturaSuspendida.ValeVendido);
                        }

                        if (facturaSuspendida.Remitos.Any())
                        {
                            // Keeps the IDs of the delivery notes of the deleted invoice,
                            // flattened with ";" as separator, in Dato5 of the resumed copy.
                            var remitosDocumentos = facturaSuspendida.Remitos.Select(y => y.ID).Flatten(";");
                            factura.Dato5 = remitosDocumentos;
                        }

                        // Clearing the collection unlinks the delivery notes before the invoice is
                        // deleted, so they are not removed along with it.
                        facturaSuspendida.Remitos.Clear();
                        ctx2.DeleteObject(facturaSuspendida);
                        ctx2.SaveChanges();
                    }
                }

                return factura;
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
        /// Runs the same deletion sequence as ReanudarFactura but on its own. It does not check
        /// Suspendida, and since there is no try/catch, exceptions reach the caller without the
        /// handler. Single throws when no invoice or more than one invoice has this ID.
        /// </summary>
        public void DeleteFacturaSuspendida(EntityID<Factura> idFactura)
        {
            using (var ctx = CreateNewContext())
            {
                // Obtengo la factura
                var facturaSuspendida = ctx.EmptyFacturaSet
                    .Include(x => x.ValeVendido)
                    .Single(x => x.IDDocumento == idFactura.ID);

                //LLeno los datos que va a necesitar la anulación para determinar las acciones a ejecutar
                ctx.LoadPropertiesIfNull(facturaSuspendida, x => x.Lineas[0].PromocionesAplicadas);
                // Remitos are loaded so the association can be cleared before the delete.
                ctx.LoadPropertiesIfNull(facturaSuspendida, x => x.Remitos);
                // The voucher sold with the invoice is deleted with it.
                if (facturaSuspendida.ValeVendido != null)
                {
                    ctx.DeleteObject(facturaSuspendida.ValeVendido);
                }

                if (facturaSuspendida.Remitos.Any())
                {
                    var remitosDocumentos = facturaSuspendida.Remitos.Select(y => y.ID).Flatten(";");
                }

                // The delivery notes are unlinked first, so only the invoice row is deleted.
                facturaSuspendida.Remitos.Clear();
                ctx.DeleteObject(facturaSuspendida);
                ctx.SaveChanges();
            }
        }

        /// <summary>
        /// Builds a new invoice from an existing one. It keeps the lines and customer data but
        /// drops payments, forms, counter-documents, the annulment link, delivery notes, print
        /// date, billing period and points discount. Errors come from CloneFactura, which already
        /// wraps them.
        /// </summary>
        public Factura ReplicarFactura(EntityID<Factura> idFactura, List<CategoriaProducto> allCategorias, QueryHelper qHelper = null)
        {
            var factura = CloneFactura(idFactura, allCategorias, qHelper);

            factura.MediosPago.Clear();
            factura.Formularios.Clear();
            factura.FacturasContraDocumento.Clear();
            factura.Extornada = false;
            factura.NumeroFacturaAnulacion = null;
            factura.FacturaAnulacion = null;
            factura.IDFacturaAnulacion = null;
            factura.Remitos.Clear();
            factura.FechaDocumento = FechaActual();
            factura.FechaVencimiento = factura.FechaDocumento;
            factura.FechaImpresion = null;
            factura.PeriodoFacturacion = null;
            factura.DescuentoTotalPuntosIVAInc = 0;
            // With MediosPago cleared, nothing has been paid yet, so the pending amount equals the
            // total. For example, a total of 1210 leaves 1210 pending.
            factura.ImportePendiente = factura.TotalFinalIVAIncl;
            factura.Suspendida = false;
            string replaceValue = string.Empty;
            var observaciones = factura.Observaciones ?? string.Empty;
            // Removes every "<<DESCUENTO ENVIADO A LINEAS ...>>" marker whose inner text contains
            // no '>'. For example, "Pago <<DESCUENTO ENVIADO A LINEAS 10%>> ok" becomes "Pago
            // ok", keeping both spaces. A null Observaciones ends up as an empty string.
            observaciones = Regex.Replace(observaciones, @"<<DESCUENTO ENVIADO A LINEAS [^>]+>>", replaceValue);
            factura.Observaciones = observaciones;

            return factura;
        }

        /// <summary>
        /// Shared first step of resuming and replicating. It loads the invoice with its billing
        /// data, clones it, refreshes the rule properties of each line and resets its identity so
        /// it can be saved as a new document.
        /// </summary>
        private Factura CloneFactura(EntityID<Factura> idFactura, List<CategoriaProducto> allCategorias, QueryHelper qHelper = null)
        {
            var ctx = GetContext(qHelper);
            try
            {
                // This check sits inside the try, so the ArgumentNullException is also passed
                // through BLExceptionHandler.
                if (idFactura == null)
                {
                    throw new ArgumentNullException("idFactura");
                }

                var factura = GetFacturaForFacturacion(idFactura, qHelper);

                // GetFacturaForFacturacion uses First(), which throws when the manager returns an
                // empty list. This check therefore only catches a null element in that list.
                if (factura == null)
                {
                    throw new EntityNotFoundException(typeof(Factura), idFactura.ID);
                }

                // Clone is called with true, unlike the Clone(false) used when suspending.
                var rFactura = factura.Clone(true);

                // Each line first gets every category value re-applied, then its product
                // properties, both for the rules. A null allCategorias throws as soon as there is
                // a line.
                foreach (var linea in rFactura.Lineas)
                {
                    //Limpio y recargo las propiedades de categoria producto
                    allCategorias.ForEach(x => linea.SetValorCategoriaPropertiesForRules(x));
                    linea.AddPropiedadesProductoPropertiesForRules();
                }

                // ID 0 and the "TEMP" internal series mark the invoice, and below its sold
                // voucher, as unsaved documents.
                rFactura.SerieInterna = "TEMP";
                rFactura.IDDocumento = 0;

                if (rFactura.ValeVendido != null)
                {
                    rFactura.ValeVendido.IDDocumento = 0;
                    rFactura.ValeVendido.SerieInterna = "TEMP";
                }

                return rFactura;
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

        public Factura SearchFactura(EntityID<Factura> idFactura, bool buscarSoloEnEstaSucursal, QueryHelper qHelper = null)
        {
            var ctx = GetContext(qHelper);
            try
            {
                // The flag limits the search to the current branch when true.
                return new FacturacionMgr(ctx, CallerUser, Sucursal, Pos).SearchFactura(idFactura, buscarSoloEnEstaSucursal);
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
        public MyFacturaDTO_V1 SearchFacturaWS(EntityID<Factura> idFactura, bool buscarSoloEnEstaSucursal, QueryHelper qHelper = null)
        {
            var ctx = GetContext(qHelper);
            try
            {
                // Same search as SearchFactura, but the manager returns the MyFacturaDTO_V1 shape.
                return new FacturacionMgr(ctx, CallerUser, Sucursal, Pos).SearchFacturaWS(idFactura, buscarSoloEnEstaSucursal);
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

        public bool UpdatePrecioWS(long IDProductoEmpresa, long IDListaPrecio, long IDCalidad, decimal Precio, QueryHelper qHelper = null)
        {
            var ctx = GetContext(qHelper);
            try
            {
                // Arguments are passed on as product, quality, price list, price, which is not the
                // order of this method's own parameters.
                return new FacturacionMgr(ctx, CallerUser, Sucursal, Pos).UpdatePrecioWS(IDProductoEmpresa, IDCalidad, IDListaPrecio, Precio);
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
        /// Unlike the other methods, qHelper has no default value, so callers must pass it, even as
        /// null.
        /// </summary>
        public DateTime GetFechaCobroMedioPago(FacturaMedioPago mpt, DateTime fechaFactura, QueryHelper qHelper)
        {
            var ctx = GetContext(qHelper);
            try
            {
                // The manager works out the collection date of a payment from the invoice date.
                return new FacturacionMgr(ctx, CallerUser, Sucursal, Pos).GetFechaCobroMedioPago(mpt, fechaFactura);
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

        public List<TipoDocumento> GetTiposDocumentosForVentaVale(QueryHelper qHelper = null)
        {
            var ctx = GetContext(qHelper);
            try
            {
                // Returns the document types the manager allows for selling vouchers.
                return new FacturacionMgr(ctx, CallerUser, Sucursal, Pos).GetTiposDocumentosForVentaVale();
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
        /// Public entry point; it only adds context handling and exception wrapping around the
        /// private overload.
        /// </summary>
        public Factura GetFacturaForFacturacion(EntityID<Factura> idFactura, QueryHelper qHelper = null)
        {
            var ctx = GetContext(qHelper);
            try
            {
                return GetFacturaForFacturacion(idFactura, ctx);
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
        /// Reuses the list-based manager query for a single ID and takes its first result. An empty
        /// result throws InvalidOperationException from First().
        /// </summary>
        private Factura GetFacturaForFacturacion(EntityID<Factura> idFactura, MileLioEntities ctx)
        {
            List<long> lstIdsFacturas = new List<long>();
            lstIdsFacturas.Add(idFactura.ID);

            return new FacturacionCommonMgr(ctx, CallerUser, Empresa, Sucursal).GetFacturasForFacturacion(lstIdsFacturas).First();
        }

        public bool AreFacturasSuspendidas()
        {
            using (var ctx = CreateNewContext())
            {
                // No catch here, so exceptions are not translated by BLExceptionHandler.
                return new FacturacionMgr(ctx, CallerUser, Sucursal, Pos).AreFacturasSuspendidas();
            }
        }

        /// <summary>
        /// The CFE check runs first, in its own context. The rollback itself then runs in a second
        /// context and is saved there, so an invoice that fails the check is never touched.
        /// </summary>
        public void RollBackFactura(EntityID<Factura> factura, bool borrarFacturaOtraCaja = false)
        {
            try
            {
                if (factura == null)
                {
                    throw new ArgumentNullException("factura");
                }

                //No permito anular facturas de contingencia
                CheckCanDeleteFacturaCFE(factura);

                using (var ctx = CreateNewContext())
                {
                    // borrarFacturaOtraCaja is forwarded as given and defaults to false.
                    new FacturacionMgr(ctx, CallerUser, Sucursal, Pos).RollBackFactura(factura, borrarFacturaOtraCaja);
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public void CheckCanDeleteFacturaCFE(EntityID<Factura> factura)
        {
            try
            {
                if (factura == null)
                {
                    throw new ArgumentNullException("factura");
                }

                using (var ctx = CreateNewContext())
                {
                    // The manager throws if the invoice cannot be deleted. Its fixed false
                    // argument is passed as is.
                    new DocumentoCommonMgr(ctx, CallerUser, Empresa, Sucursal).CheckCanDeleteFacturaCFE(factura, false);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
    }
}
