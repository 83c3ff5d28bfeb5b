/*
 * Handles stock-count inventories for a depot: reading counted lines, saving an unfinished count
 * and closing it with stock adjustments. Saving runs a check for an existing open total inventory,
 * then MergeInventarioWithLineasSelection diffs the submitted lines against the stored ones and
 * applies adds, updates and deletes to the shared Context. RegularizarInventario closes an
 * inventory and turns each counted-versus-theoretical gap into a positive or negative adjustment
 * movement. When the inventory has no Filtros, it also records a closure snapshot of counted
 * quantities. Open inventories are those with no FechaFin, and Dato6 equal to "TOTAL" marks total
 * inventories.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using MileLio.Entities;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using MileLio.Commons.Properties;
using MileLio.Common.BL.Model;

namespace MileLio.Common.BL
{
	public partial class StockCommonMgr : BLManager
	{
        #region Inventario Parcial / SKU
        public List<InventarioSKUSelectionData> GetInventarioSKU(EntityID<SKUEmpresa> idSkuEmpresa, EntityID<ProductoEmpresa> idProductoEmpresa, EntityID<Deposito> idDeposito, DateTime desde)
        {
            // At least one of the two filters is required, otherwise the query would return every
            // line of the depot.
            if (idSkuEmpresa == null && idProductoEmpresa == null)
                throw new ArgumentNullException("idSkuEmpresa o idProductoEmpresa");

            // -1 acts as the "no filter" value in the query below, so a null ID matches any SKU or
            // product.
            long idSKU = IDsHelper.GetIDOrMenos1IfNull(idSkuEmpresa),
                idPE = IDsHelper.GetIDOrMenos1IfNull(idProductoEmpresa);

            var set = from l in Context.EmptyInventarioSKUSet
                      where
                      (idSKU == -1 || l.IDSKUempresa == idSKU)
                      && (idPE == -1 || l.SKUEmpresa.IDProductoEmpresa == idPE)
                      && l.Inventario.IDDeposito == idDeposito.ID
                      && l.Inventario.FechaInicio > desde
                      select new InventarioSKUSelectionData
                      {
                          ID = l.IDInventarioSKU,
                          CantidadContada = l.CantidadContada,
                          CantidadTeorica = l.CantidadTeorica,
                          IDSKUEmpresa = l.IDSKUempresa,
                          Inventario = new InventarioSelectionData()
                          {
                              ID = l.IDInventario,
                              FechaInicio = l.Inventario.FechaInicio,
                              FechaFin = l.Inventario.FechaFin,
                              NombreUsuario = l.Inventario.UsuarioResponsable.NombreUsuario
                          }
                      };

            return set.ToList();
        }

        /// <summary>
        /// Lists SKU IDs already being counted in open partial inventories of the depot, so another
        /// inventory can avoid them; a SKU in two such inventories appears twice.
        /// </summary>
        public List<long> GetArticulosEnInventariosParcialesAbiertos(EntityID<Deposito> idDeposito, long? idInventarioAIgnorar)
        {
            var set = from x in Context.EmptyInventarioSKUSet
                      where
                      x.Inventario.FechaFin == null
                      && x.Inventario.Dato6 != "TOTAL"
                      && x.Inventario.IDDeposito == idDeposito.ID
                      select x;

            // Lets an inventory being edited skip its own lines when checking for overlaps.
            if (idInventarioAIgnorar.HasValue)
            {
                set = set.Where(x => x.IDInventario != idInventarioAIgnorar.Value);
            }

            return set.Select(x => x.IDSKUempresa).ToList();
        }

        public void SaveInventarioNoFinalizado(Inventario inventario, List<InventarioSKUSelectionData> lineas)
        {            
            // Only one open total inventory per depot is allowed, and the check is made only when
            // a new total inventory is created.
            if (inventario.IsNewEntity() && !inventario.EsParcial)
            {
                if (ExisteInventarioTotalNoFinalizado(inventario.GetReferenceEntityID((i) => i.Deposito)))
                {
                    // Uses the loaded Deposito for the message if present, otherwise queries the
                    // depot name by ID.
                    string nombreDeposito = (inventario.Deposito != null ? inventario.Deposito.Nombre : (from x in Context.EmptyDepositoSet where x.IDDeposito == inventario.IDDeposito select x.Nombre).FirstOrDefault());

                    throw new BusinessException(
                        StringUtils.FormatString(Messages.TomaInventario_InventarioNoFinalizadoParaDeposito, nombreDeposito), ExceptionType.WARNING);
                }
            }

            // Lines are merged into the Context before the inventory itself is applied, so both
            // are saved together by the caller's commit.
            MergeInventarioWithLineasSelection(inventario, lineas);
            this.Context.ApplyChanges(inventario);            
        }

        /// <summary>
        /// Diffs submitted lines against stored ones by IDSKUEmpresa. Example: stored {A,B},
        /// submitted {B,C} gives C new, B updated and A deleted.
        /// </summary>
        private void MergeInventarioWithLineasSelection(Inventario e, List<InventarioSKUSelectionData> lineas)
        {
            List<InventarioSKU> oldSkus = new List<InventarioSKU>();
            // A new inventory has no stored lines, so every submitted line counts as new.
            if (!e.IsNewEntity())
            {
                oldSkus = (from x in Context.EmptyInventarioSKUSet where x.IDInventario == e.IDInventario select x).ToList();
            }

            List<InventarioSKUSelectionData> nuevosSkus = (from x in lineas where !oldSkus.Select(y => y.IDSKUempresa).Contains(x.IDSKUEmpresa) select x).ToList();
            List<InventarioSKUSelectionData> skusEnComun = (from x in lineas where oldSkus.Select(y => y.IDSKUempresa).Contains(x.IDSKUEmpresa) select x).ToList();
            List<InventarioSKU> borrarSkus = (from x in oldSkus where !lineas.Select(y => y.IDSKUEmpresa).Contains(x.IDSKUempresa) select x).ToList();

            foreach (var item in nuevosSkus)
            {
                var nuevoSKu = new InventarioSKU()
                {
					CantidadContada = item.CantidadContada,
					CantidadTeorica = item.CantidadTeorica,
					CantidadesSectores = item.GetSectoresCantidadesForSave(),
                    IDSKUempresa = item.IDSKUEmpresa,
                    Inventario = e,
                };

                this.Context.ApplyChanges(nuevoSKu);
            }

            foreach (var item in skusEnComun)
            {
                // Single requires exactly one stored line per SKU within the inventory.
                var viejoSku = oldSkus.Single(x => x.IDSKUempresa == item.IDSKUEmpresa);
                // Tracking must start before the assignments, or the changes would not be recorded
                // when applied.
                viejoSku.StartTracking();
                viejoSku.CantidadTeorica = item.CantidadTeorica;
                viejoSku.CantidadContada = item.CantidadContada;
                viejoSku.CantidadesSectores = item.GetSectoresCantidadesForSave();

                this.Context.ApplyChanges(viejoSku);
            }

            foreach (var item in borrarSkus)
            {
                this.Context.DeleteObject(item);
            }
        }

        public bool ExisteInventarioTotalNoFinalizado(EntityID<Deposito> deposito)
        {
            if (deposito == null)
                throw new ArgumentNullException("deposito");

            return (from x in Context.EmptyInventarioSet
                    where x.IDDeposito == deposito.ID && x.FechaFin == null && x.Dato6 == "TOTAL"
                    select x).Any();
        }
        #endregion
        #region Regularizacion de inventario

        /// <summary>
        /// Looks up the system-internal movement type by code; First throws if that type is
        /// missing.
        /// </summary>
        private TipoMovimientoStock GetTipoMovimientoAjusteDeStockInventario(bool positivo)
        {
            if (positivo)
                return Context.TipoMovimientoStockSet.Where(x => x.InternoSistema && x.Codigo.Equals("AJUSTE_INV_POS")).First();
            else
                return Context.TipoMovimientoStockSet.Where(x => x.InternoSistema && x.Codigo.Equals("AJUSTE_INV_NEG")).First();
        }

        public void RegularizarInventario(EntityID<Inventario> inventarioID, List<InventarioSKUSelectionData> diferencias, string comentarios)
        {
            if (inventarioID == null)
                throw new ArgumentNullException("inventarioID");

            // Deposito and SKUs are loaded eagerly because the movements need the depot's location
            // and branch, and the closure needs the counted lines.
            var eToUpdate = (from x in Context.EmptyInventarioSet.Include(x => x.Deposito).Include(x => x.SKUs)
                             where x.IDInventario == inventarioID.ID
                             select x).FirstOrDefault();

          
            if (eToUpdate == null)
                throw new MileLio.Commons.Exceptions.EntityNotFoundException(typeof(Inventario), inventarioID.ID);

            eToUpdate.StartTracking();

            eToUpdate.FechaFin = DateTime.Now;
            // Appends the adjustment comments to the text already in Dato4 instead of replacing
            // it.
            eToUpdate.Dato4 += StringUtils.FormatString("\r\n\r\n---Comentarios Ajuste---\r\n{0}", comentarios);
            Context.ApplyChanges(eToUpdate);

            // A second manager on the same Context, user, company and branch, so its movements
            // join the same unit of work.
            StockCommonMgr bm = new StockCommonMgr(this.Context, this.CallerUser, this.Empresa, this.Sucursal);
         
            // GENERAR MOVIMIENTO POR CADA DIFERENCIA
            if (diferencias != null)
            {
                var tipoMovimientoPositivo = GetTipoMovimientoAjusteDeStockInventario(true);
                var tipoMovimientoNegativo = GetTipoMovimientoAjusteDeStockInventario(false);



                List<MovimientoStock> movimientosGenerados = new List<MovimientoStock>(diferencias.Count);
                foreach (var diferencia in diferencias)
                {
                    // Lines with no difference produce no movement.
                    if (diferencia.CantidadContada != diferencia.CantidadTeorica)
                    {
                        // A count above the theoretical quantity needs a positive adjustment.
                        // Example: theoretical 10, counted 13 gives -3, so positive with quantity
                        // 3; counted 7 gives 3, so negative with quantity 3.
                        TipoMovimientoStock tipoMov = (diferencia.CantidadTeorica - diferencia.CantidadContada < 0) ? tipoMovimientoPositivo : tipoMovimientoNegativo;

                        // Movements are dated at the inventory start, not at closing, and are
                        // placed in the depot's default location, which must be set or Value
                        // throws.
                        MovimientoStock movimiento = new MovimientoStock()
                        {
                            Cantidad = (decimal)Math.Abs(diferencia.CantidadTeorica - diferencia.CantidadContada),
                            Fecha = eToUpdate.FechaInicio,
                            IDSKUEmpresa = diferencia.IDSKUEmpresa,
                            SKUEmpresa = null,
                            IDTipoMovimiento = tipoMov.ID,
                            TipoMovimiento = tipoMov,
                            IDUbicacion = eToUpdate.Deposito.IDUbicacionDefault.Value,
                            Ubicacion = eToUpdate.Deposito.UbicacionDefault,
                            IDSucursal = eToUpdate.Deposito.IDSucursal,
                            Observaciones = comentarios,
                            IDUsrResponsable = this.CallerUser.ID
                        };

                        movimientosGenerados.Add(movimiento);
                    }
                }

                // Runs even when no line differed, with an empty list.
                bm.CreateMovimientosStock(movimientosGenerados);
            }


            // GUARDAR UN CIERRE SI ES UN INVENTARIO TOTAL COMPLETO
            if (eToUpdate.Filtros.IsNullOrWhiteSpace())
            {
                StockCierre cierre = new StockCierre()
                {
                    Comentarios = comentarios,
                    FechaCierre = eToUpdate.FechaInicio,
                    IDDeposito = eToUpdate.IDDeposito.Value,
                };
                Context.ApplyChanges(cierre);

                // The snapshot uses the stored counted lines, not the submitted differences, so
                // every counted SKU is recorded.
                foreach (var skuControl in eToUpdate.SKUs)
                {
                    StockCierreSKU cierreSKU = new StockCierreSKU()
                    {
                        Cantidad = skuControl.CantidadContada,
                        FechaCierre = cierre.FechaCierre,
                        IDSKUEmpresa = skuControl.IDSKUempresa,
                        StockCierre = cierre
                    };

                    Context.ApplyChanges(cierreSKU);
                }
            }
        }
        #endregion
        #region OrdenPreparacion
        /// <summary>
        /// Pending deliveries are queried only for the branch the user is logged into, so a
        /// Sucursal is required.
        /// </summary>
        public List<ConsultaStock> GetPendientesEntregaProductos(List<long> idsProductos)
        {
            if (this.Sucursal == null)
                throw new Commons.Exceptions.ErrorDeProgramacionException("No se puede llamar al método GetPendientesEntregaProductos sin estar loguado a una Sucursal");

            return GetConsultaStockSKUsEmpresa(idsProductos, new List<long>() { this.Sucursal.IDSucursal }, true);
        }
        #endregion

    }
}
