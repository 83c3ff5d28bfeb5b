/*
 * Keeps purchase orders and inbound delivery notes in step with stock. SaveOrden and
 * SaveOrdenEntregaParcial check dates, document numbers and duplicates, then post stock movements
 * of the "recepción entrega parcial" type. Each posting goes through
 * CreateMovimientoStockForOrdenEntregaParcialSKU or directly through CreateMovimientosStock, and
 * only the change in delivered quantity is posted, worked out against an original copy of the
 * entity the caller passes in. Both save methods register the graph with ApplyChanges but do not
 * call SaveChanges, unlike UpdateEstadoOrden. The file also attaches extra barcodes to order
 * lines, lists partial deliveries by filter and splits or builds packs in a deposit's default
 * location.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data.Entity;
using MileLio.Commons.Utils;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Exceptions;
using MileLio.Entities;
using MileLio.Commons.Exceptions.Validation;
using MileLio.Commons.Properties;
using MileLio.Common.BL.Utils;

namespace MileLio.Common.BL
{
    public partial class StockCommonMgr : BLManager
    {
        /// <summary>
        /// Fills each order line's CodigosBarrasAdicionales with the non-internal barcodes of its
        /// SKU, taken from idsSkuEmpresa. The caller must pass every line's IDSKUEmpresa, because
        /// lines whose SKU is missing from the list or has no barcodes keep their current value.
        /// </summary>
        public void LoadCodigoBarrasAdicionalOrden(OrdenSelectionData orden, List<long> idsSkuEmpresa)
        {
            Dictionary<long, List<CodigoBarraSelectionData>> dicCodigosBarraPorIdSkuEmpresa = new Dictionary<long, List<CodigoBarraSelectionData>>();

            // One query loads barcodes for all SKUs at once, grouped by IdSkuEmpresa, so the loop
            // below does dictionary lookups instead of one query per line.
            dicCodigosBarraPorIdSkuEmpresa = Context.EmptyCodigoBarraSet
                .Where(x => idsSkuEmpresa.Contains(x.IDSKUEmpresa) && x.EsInterno == false)
                .Select(x => new CodigoBarraSelectionData
                {
                    IdCodigoBarra = x.IDCodigoBarra,
                    CodigoBarras = x.CodigoBarras,
                    IdProveedor = x.IDProveedor,
                    CodigoProveedor = (x.Proveedor.Codigo ?? null),
                    IdSkuEmpresa = x.IDSKUEmpresa
                })
                .GroupBy(x => x.IdSkuEmpresa)
                .ToDictionary(
                    grp => grp.Key,
                    grp => grp.ToList());

            foreach (OrdenLineaSelectionData linea in orden.Lineas)
            {
                List<CodigoBarraSelectionData> discCodBarr = null;
                if (dicCodigosBarraPorIdSkuEmpresa.TryGetValue(linea.IDSKUEmpresa, out discCodBarr))
                {
                    // Sorting by IdCodigoBarra gives each line a stable order, whatever order the
                    // query returned.
                    linea.CodigosBarrasAdicionales = discCodBarr.OrderBy(x => x.IdCodigoBarra).ToList();
                }
            }
        }

        #region Ordenes Entrega Parcial

        /// <summary>
        /// Flattens the partial deliveries of every order that GetOrdenesByFilter returns into one
        /// list. With generarFactura set, only deliveries with no IDFacturaTerceros are kept,
        /// meaning those not yet tied to a third-party invoice.
        /// </summary>
        public List<OrdenEntregaParcialSelectionData> GetOrdenEntregasParcialesByFilter(
            EntityID<Orden> ordenID,
            TipoOrden tipoOrden, 
            bool soloAbiertas,
            EntityID<Proveedor> proveedor, 
            EntityID<Cliente> cliente, 
            EntityID<Sucursal> sucursal,
            DateTime? ordenDesde,
            DateTime? ordenHasta,
            bool generarFactura = false)
        {
            var ordenes = GetOrdenesByFilter(
                ordenID,
                tipoOrden,
                soloAbiertas,
                proveedor,
                cliente,
                sucursal,
                ordenDesde,
                ordenHasta);

            List<OrdenEntregaParcialSelectionData> lstResult = new List<OrdenEntregaParcialSelectionData>();
            foreach (OrdenSelectionData orden in ordenes)
            {
                lstResult.AddRange(orden.EntregasParciales);
            }

            if (!generarFactura)
            {
                return lstResult;
            }
            else
            {
                return lstResult.Where(x => !x.IDFacturaTerceros.HasValue).ToList();
            }
            
        }

        /// <summary>
        /// Validates an order or inbound delivery note and posts its stock changes. For an existing
        /// entity, ordenOriginal and ordenOriginalChanges must describe the stored state: deleted
        /// deliveries, new deliveries and deleted delivery SKUs.
        /// </summary>
        public void SaveOrden(Orden orden, bool esRemitoIngreso, Orden ordenOriginal, OrdenCloneReturn ordenOriginalChanges)
        {
            // The OR keeps an order finished once it has been marked so, even if later quantities
            // no longer add up.
            orden.Finalizada = orden.Finalizada || CheckIfOrdenFinalizada(orden);

            if (!orden.IsNewEntity())
            {
                // Only saved orders need every delivery to have a real reception date; new ones
                // may still lack it.
                bool recepcionRealIsNull = orden.EntregasParciales
                                                .Any(x => x.FechaRecepcionReal == null);
                if (recepcionRealIsNull)
                {
                    throw new BusinessException(Messages.SaveOrdenEntrega_FechaRecepcionRealEmpty, ExceptionType.ERROR);
                }
            }

            // A delivery whose estimated date falls before the document date is rejected; for
            // example, an order dated the 10th cannot expect delivery on the 9th.
            bool entregasConFechaEstimadaError = orden.EntregasParciales.Any(x => x.FechaEstimadaEntrega < orden.Fecha);
            if (entregasConFechaEstimadaError)
            {
                throw new BusinessException(string.Format(Messages.SaveOrdenEntrega_FechaEstimadaEntregaMenorQueFechaDoc, orden.Fecha), ExceptionType.ERROR);
            }

            if (esRemitoIngreso)
            {
                // A delivery note needs the provider's document number unless it is tied to a
                // client.
                if (StringUtils.IsNullOrWhiteSpace(orden.NroOrdenProveedor) && orden.IDCliente == null)
                {
                    throw new ArgumentNullException("NroOrdenProveedor");
                }

                EntityID<Proveedor> idProv = orden.GetReferenceEntityID<Orden, Proveedor>(x => x.Proveedor);

                if (orden.IDProveedor != null)
                {
                    // The duplicate check ignores case, so "r-001" and "R-001" from the same
                    // provider clash. A match is allowed only when it is this same order being
                    // saved again.
                    Orden ordenExistente = Context.EmptyOrdenSet
                        .Include(x => x.Proveedor)
                        .Where(x => x.IDProveedor == idProv.ID && x.NroOrdenProveedor.ToUpper() == orden.NroOrdenProveedor.ToUpper())
                        .FirstOrDefault();

                    if (ordenExistente != null && ordenExistente.IDOrden != orden.IDOrden)
                    {
                        throw new BusinessException(StringUtils.FormatString(Messages.Orden_YaExisteNumeroRemitoIngreso, orden.NroOrdenProveedor, ordenExistente.Proveedor.Nombre), ExceptionType.ERROR);
                    }
                }
            }

            // First throws if no stock movement type has the reception code, so that type must
            // exist before any save.
            long idtipoMovStockRecepcionEntrega = Context.EmptyTipoMovimientoStockSet
                .Where(x => x.Codigo == TipoMovStockRecepcionEntregaParcialCode)
                .Select(x => x.IDTipoMovimientoStock)
                .First();


                // Manejo de Movimientos de Stock
            if (esRemitoIngreso)
            {
                // A new delivery note posts its full delivered quantity for every SKU of every
                // delivery.
                if (orden.IsNewEntity())
                {
                    // Si se trata de un Remito de Ingreso, al momento de crear se generan los Movimientos de Stock de Entrada
                    foreach (OrdenEntregaParcial entrega in orden.EntregasParciales)
                    {
                        foreach (OrdenEntregaParcialSKU entregaSku in entrega.SKUs)
                        {
                            CreateMovimientoStockForOrdenEntregaParcialSKU(idtipoMovStockRecepcionEntrega, entrega, entregaSku, entregaSku.CantEntregada, null);
                        }
                    }
                }
                else
                {
                    // Al modificar el Remito de Ingreso existente se debe manejar los movimientos de los SKUs que hubieran cambiado
                    OrdenEntregaParcial entrega = orden.EntregasParciales.Single();

                    OrdenEntregaParcial entregaOriginal = ordenOriginal.EntregasParciales
                                .Where(x => x.ID == entrega.ID)
                                .First();

                    // maneja la diferencia de entregas en entregas preexistentes (tanto ediciones de SKUs existentes como nuevos SKUs)
                    foreach (OrdenEntregaParcialSKU entregaSku in entrega.SKUs)
                    {
                        if (entregaSku.IsNewEntity())
                        {
                            CreateMovimientoStockForOrdenEntregaParcialSKU(idtipoMovStockRecepcionEntrega, entrega, entregaSku, entregaSku.CantEntregada, null);
                        }
                        else
                        {
                            // Both values are CantEntregada: the current line's against the stored
                            // line with the same ID. The difference is current minus stored, so a
                            // rise posts a positive movement and a fall a negative one. An
                            // unchanged value posts nothing.
                            var cantOriginal = entregaSku.CantEntregada;
                            var cantModificada = entregaOriginal.SKUs
                                                .Where(x => x.ID == entregaSku.ID)
                                                .First().CantEntregada;
                            // For example, stored 5 and now 8 gives +3, posted as a 3-unit inbound
                            // movement.
                            double diferencia = cantOriginal - cantModificada;
                            if (diferencia != 0)
                            {
                                CreateMovimientoStockForOrdenEntregaParcialSKU(idtipoMovStockRecepcionEntrega, entrega, entregaSku, diferencia, null);
                            }
                        }
                    }

                    // maneja el borrado de SKUs de entregas
                    foreach (OrdenEntregaParcialSKU entregaSku in ordenOriginalChanges.EntregaSKUsBorrados)
                    {
                        // A SKU removed from the note takes back its stored quantity as a negative
                        // movement.
                        CreateMovimientoStockForOrdenEntregaParcialSKU(idtipoMovStockRecepcionEntrega, entrega, entregaSku, -entregaSku.CantEntregada, null);
                    }
                }
            }
            else
            {
                // Si no se trata de un Remito de Ingreso, manejo de Entregas Parciales, solo maneja la diferencia de stock en las entregas parciales
                if (!orden.IsNewEntity())
                {
                    // maneja el borrado de entregas
                    foreach (OrdenEntregaParcial entregaBorrada in ordenOriginalChanges.EntregasBorradas)
                    {
                        // Movements of a deleted delivery are not removed, only unlinked by
                        // clearing IDEntregaParcial, so stock already received stays on hand.
                        Context.EmptyMovimientoStockSet
                                .Where(x => x.IDEntregaParcial == entregaBorrada.ID)
                                .ToList()
                                .ForEach(x => { x.StartTracking(); x.IDEntregaParcial = null; Context.ApplyChanges(x); });
                    }

                    // maneja nuevas entregas
                    foreach (OrdenEntregaParcial entrega in ordenOriginalChanges.EntregasNuevas)
                    {
                        foreach (OrdenEntregaParcialSKU entregaSku in entrega.SKUs)
                        {
                            CreateMovimientoStockForOrdenEntregaParcialSKU(idtipoMovStockRecepcionEntrega, entrega, entregaSku, entregaSku.CantEntregada, null);
                        }
                    }

                    // maneja el borrado de SKUs de entregas existentes
                    foreach (OrdenEntregaParcialSKU skuBorrado in ordenOriginalChanges.EntregaSKUsBorrados)
                    {
                        // Zero quantities are skipped because they never produced a movement.
                        if (skuBorrado.CantEntregada > 0)
                        {
                            // The SKU's delivery is looked up first among current deliveries and
                            // then among deleted ones; First throws if it is in neither.
                            OrdenEntregaParcial entrega = 
                                orden.EntregasParciales
                                .Where(x => x.ID == skuBorrado.IDEntregaParcial)
                                .FirstOrDefault();
                            if (entrega == null)
                                entrega = ordenOriginalChanges.EntregasBorradas
                                    .Where(x => x.ID == skuBorrado.IDEntregaParcial)
                                    .First();

                            CreateMovimientoStockForOrdenEntregaParcialSKU(idtipoMovStockRecepcionEntrega, entrega, skuBorrado, -skuBorrado.CantEntregada, null);
                        }
                    }
                }
            }


            if (orden.IsNewEntity())
            {
                 try
                {
                    // When a new order has no provider number, it takes the number from the first
                    // delivery that has NroDocProveedor. If none has one, FirstOrDefault gives
                    // null, the dereference throws, and the catch leaves the number empty.
                    if (StringUtils.IsNullOrEmpty(orden.NroOrdenProveedor) && orden.EntregasParciales.Any())
                    {
                        orden.NroOrdenProveedor = orden.EntregasParciales
                            .Where(x => x.NroDocProveedor != null)
                            .FirstOrDefault().NroDocProveedor;
                    }
                }
                catch
                {
                    // Continuar sin afectar BL
                }
            }

            Context.ApplyChanges(orden);
        }

        /// <summary>
        /// Posts one movement for a delivery SKU into the delivery's entry location, dated now. A
        /// zero quantity posts nothing, and a negative one posts an outbound correction.
        /// </summary>
        private void CreateMovimientoStockForOrdenEntregaParcialSKU(long idtipoMovStockRecepcionEntrega, OrdenEntregaParcial entrega, OrdenEntregaParcialSKU entregaSku, double cantidad, string comentarios = null, bool setEntregaReference = true)
        {
            if (cantidad != 0)
            {
                // The comment is the delivery's comment plus any extra text: "Lote A" with
                // "ajuste" becomes "Lote A | ajuste", and a null delivery comment starts as "".
                string comentariosQty = (entrega.Comentarios??"");
                if (!StringUtils.IsNullOrWhiteSpace(comentarios))
                    comentariosQty += " | " + comentarios;

                this.CreateMovimientosStock(
                        entregaSku.GetReferenceEntityID<OrdenEntregaParcialSKU, SKUEmpresa>(x => x.SKUEmpresa),
                        new EntityID<TipoMovimientoStock>(idtipoMovStockRecepcionEntrega),
                        entrega.GetReferenceEntityID<OrdenEntregaParcial, DepositoUbicacion>(x => x.DepositoUbicacionIngreso),
                        (decimal)cantidad,
                        entrega,
                    DateTime.Now,
                    comentariosQty,
                    setEntregaReference);
            }

        }

        /// <summary>
        /// Saves changes to one partial delivery and posts the quantity difference of each SKU
        /// against entregaOriginal. The order's Finalizada flag is recomputed before the checks
        /// run.
        /// </summary>
        public void SaveOrdenEntregaParcial(OrdenEntregaParcial entrega, OrdenEntregaParcial entregaOriginal)
        {
            entrega.Orden.StartNulleableTracking();
            entrega.Orden.Finalizada = CheckIfOrdenFinalizada(entrega.Orden);

            // Unlike SaveOrden, both the real reception date and the provider document number are
            // required here.
            if (entrega.FechaRecepcionReal == null)
            {
                throw new BusinessException(Messages.SaveOrdenEntrega_FechaRecepcionRealEmpty, ExceptionType.ERROR);
            }
            if (StringUtils.IsNullOrWhiteSpace(entrega.NroDocProveedor))
            {
                throw new ArgumentNullException("NroDocProveedor");
            }

            EntityID<Proveedor> idProv = entrega.GetReferenceEntityID<OrdenEntregaParcial, Proveedor>(x => x.Proveedor);

            long idtipoMovStockRecepcionEntrega = Context.EmptyTipoMovimientoStockSet
                .Where(x => x.Codigo == TipoMovStockRecepcionEntregaParcialCode)
                .Select(x => x.IDTipoMovimientoStock)
                .First();

            foreach (OrdenEntregaParcialSKU sku in entrega.SKUs)
            {
                double cantOriginal = sku.CantEntregada;
                // First throws if entregaOriginal has no SKU with the same ID, so every SKU must
                // already exist there.
                double cantModificada = entregaOriginal.SKUs
                                            .Where(s => s.ID == sku.ID)
                                            .First().CantEntregada;
                // Current minus stored: from 10 down to 7 posts -3.
                double diferencia = cantOriginal - cantModificada;
                if (diferencia != 0)
                {
                    this.CreateMovimientosStock(
                        sku.SKUEmpresa,
                        new EntityID<TipoMovimientoStock>(idtipoMovStockRecepcionEntrega),
                        entrega.GetReferenceEntityID<OrdenEntregaParcial, DepositoUbicacion>(s => s.DepositoUbicacionIngreso),
                        (decimal)diferencia,
                        entrega,
                    DateTime.Now,
                    entrega.Comentarios,
                    true,
                    false);
                }
            }

            Context.ApplyChanges(entrega);
        }

        #endregion

        #region Ordenes

        /// <summary>
        /// Treats an order as finished only when, for every ordered SKU, the delivered quantities
        /// summed over all deliveries equal the ordered Cantidad exactly. An order with no SKUs
        /// counts as finished.
        /// </summary>
        private bool CheckIfOrdenFinalizada(Orden orden)
        {
            foreach (OrdenSKU sku in orden.SKUs)
            {
                double acumCant = 0;
                foreach (OrdenEntregaParcial entrega in orden.EntregasParciales)
                {
                    // SingleOrDefault throws if one delivery lists the same SKU twice.
                    OrdenEntregaParcialSKU skuEntregado = 
                    entrega.SKUs
                        .SingleOrDefault(x => x.IDSKUEmpresa == sku.IDSKUEmpresa);

                    if (skuEntregado != null)
                        acumCant += skuEntregado.CantEntregada;
                }

                // For example, 10 ordered with deliveries of 4 and 6 matches, but 4 and 5 does
                // not, and the order stays open. The comparison is exact on doubles, so
                // over-delivery also counts as not finished.
                if (sku.Cantidad != acumCant)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Sets the Finalizada flag on an order by hand and saves right away. Returns true when
        /// SaveChanges wrote at least one row, and false when nothing changed.
        /// </summary>
        public bool UpdateEstadoOrden(EntityID<Orden> idOrden, bool finalizada)
        {
            try
            {
                var ord = Context.EmptyOrdenSet
                    .Where(o => o.IDOrden == idOrden.ID)
                    .ToList().SingleOrDefault();

                if (ord == null)
                    throw new EntityNotFoundException(typeof(Orden), idOrden.ID);

                // Delivery notes are rejected here; only orders can have their state set this way.
                if (ord.TipoOrden == TipoOrden.REMITO_INGRESO)
                    throw new BusinessException("No se puede actualizar el estado de un REMITO DE INGRESO. El cambio de estado aplica solo a ORDENES", ExceptionType.ERROR);

                ord.Finalizada = finalizada;

                return Context.SaveChanges() > 0;
            }
            catch (Exception ex)
            {
                // Any failure, including the two checks above, is passed through
                // BLExceptionHandler before being rethrown.
                throw BLExceptionHandler.HandleException(ex, typeof(Pedido).Name);
            }
        }
        #endregion

        /// <summary>
        /// Moves stock between a pack and its components in the deposit's default location.
        /// abrirPack only chooses the movement type; in both cases the pack goes down and the
        /// components go up.
        /// </summary>
        internal void Abrir_CrearPack(EntityID<SKUEmpresa> skuEmpresa, decimal CantidadAMover,
            bool abrirPack, 
            EntityID<Deposito> deposito,
            string observaciones)
        {
            // The quantity must be above zero, since the signs below are chosen from a positive
            // amount.
            if (CantidadAMover <= 0)
                throw new InvalidPropertyValueException(null, "Cantidad", CantidadAMover, ">0");

            if (deposito == null)
                throw new System.ArgumentNullException("deposito");

            // The deposit must have a default location; without one it is reported as not found.
            long? idUb = Context.EmptyDepositoSet.Where(x => x.IDDeposito == deposito.ID)
                .Select(x => x.IDUbicacionDefault).FirstOrDefault();
            if (idUb == null)
                throw new EntityNotFoundException(typeof(Deposito), deposito.ID);

            // Validar que sea un producto compuesto
            List<SKUComponente> skuComponenteList = Context.EmptySKUComponenteSet
                .Where(x => x.IDCompuesto == skuEmpresa.ID).ToList();
            // An SKU with no component rows is rejected as not a pack.
            if (StringUtils.IsEmpty(skuComponenteList))
            {
                throw new BusinessException(
                    string.Format(ExceptionsMsgs.SKUNotPack, new object[] { }), ExceptionType.ERROR);
            }

            var tipoMov = this.GetTipoMovimientoAperturaPack(abrirPack);
            // Taking one timestamp gives the pack movement and all component movements the same
            // date.
            var now = DateTime.Now;

            // Bajar el producto compuesto
            this.CreateMovimientosStock(skuEmpresa,
                tipoMov.GetEntityID(),
                new EntityID<DepositoUbicacion>(idUb.Value),
                CantidadAMover * -1,
                 (EntityID<Documento>)null,
                now,
                observaciones
            );

            // Subir los componentes
            foreach (var skuComponente in skuComponenteList)
            {
                var skuNew = new EntityID<SKUEmpresa>(skuComponente.IDComponente);
                // Each component rises by the packs moved times its Cantidad per pack: 3 packs
                // with 6 units each add 18.
                CreateMovimientosStock(skuNew, 
                    tipoMov.GetEntityID(), 
                    new EntityID<DepositoUbicacion>(idUb.Value), 
                    CantidadAMover * (decimal)skuComponente.Cantidad, 
                     (EntityID<Documento>)null,
                    now,
                observaciones);
            }
        }        
    }
}
