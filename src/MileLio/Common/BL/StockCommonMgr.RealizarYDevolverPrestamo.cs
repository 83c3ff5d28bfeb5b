/*
 * Records loans of goods to a client and their later return, and loads branch stock into order
 * lines. Each operation writes stock movements: a loan creates PRESTAMO_NEGATIVO movements and one
 * PrestamoMercaderia per selected row, and a return creates PRESTAMO_POSITIVO movements and moves
 * each loan from Prestado to Devuelto. The pending movements go to CreateMovimientosStock, and one
 * SaveChanges on the shared Context then commits that operation's work. Returns only accept loans
 * still in Prestado, so a loan cannot be returned twice.
 */
using MileLio.Common.BL.Model;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Entities;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace MileLio.Common.BL
{
    public partial class StockCommonMgr : BLManager
    {


        internal EntityID<PrestamoMercaderia> RealizarPrestamo(List<PrestamoMercaderiaSelectionData> articulos,
                                                               EntityID<Cliente> clienteID,
                                                               EntityID<Usuario> UsuarioResponsableID,
                                                               EntityID<Sucursal> sucursalID,
                                                               EntityID<Deposito> depositoID,
                                                               EntityID<DepositoUbicacion> UbicacionDepositoID,
                                                               string Comentarios, EntityID<Moneda> moneda)
        {
            PrestamoMercaderia prestamo = null;

            var movimientos = new List<MovimientoStock>();

            // The movement type must already exist in the database, so a missing row stops the
            // loan before anything is tracked.
            TipoMovimientoStock tipoMov = Context._EmptyTipoMovimientoStockSet.Where(x => x.Codigo.Equals("PRESTAMO_NEGATIVO")).ToList().FirstOrDefault();
            if (tipoMov == null)
                throw new ErrorDeProgramacionException("No se encontró el tipo de movimiento de Stock PRESTAMO_NEGATIVO. Revise que se hayan ejecutado los cambios_bd");

            var fechaActual = DateTime.Now;

            var cliente = Context._EmptyClienteSet.FirstOrDefault(x => x.IDCliente == clienteID.ID);
            // An unknown client does not stop the loan; the movement text is then just "Prestamo a
            // ".
            var clienteNombre = cliente != null ? cliente.FullNombre : "";

            List<long> idsSKUs = articulos.Select(x => x.IDSKUEmpresa).Distinct().ToList();

            Moneda monedaEntity = null;
            if (moneda == null)
                throw new ArgumentNullException("moneda");

            monedaEntity = Context.EmptyMonedaSet.Where(x => x.IDMoneda == moneda.ID).First();

            var productoMgr = new ProductoCommonMgr(this.Context, this.CallerUser, this.Empresa, this.Sucursal);
            // Prices are fetched once for the distinct SKUs, using the first row's client, so an
            // empty list throws here.
            var datosPrecio = productoMgr.GetPreciosSKUsEmpresaForSales(idsSKUs, articulos.First().IDCliente, monedaEntity, null, new Sucursal() { IDSucursal = sucursalID.ID });

            // Rows that share SKU, client, comment and explicit price form one group. For example,
            // three rows of the same SKU with no price give one movement with Cantidad 3 and three
            // loans.
            foreach (var art in articulos.GroupBy(x => new { x.IDSKUEmpresa, x.IDCliente, x.Comentarios, x.PrecioUnitario }).ToList())
            {
                // An explicit unit price on the row wins; otherwise the price looked up for that
                // SKU is used.
                decimal precioUnitario = art.Key.PrecioUnitario ?? datosPrecio.FirstOrDefault(x => x.Key == art.Key.IDSKUEmpresa).Value;

                var idSKU = new EntityID<SKUEmpresa>(art.Key.IDSKUEmpresa);

                var movimiento = new MovimientoStock()
                {
                    IDUsrResponsable = UsuarioResponsableID.ID,
                    Cantidad = art.Count(x=> true),
                    IDSKUEmpresa = idSKU.ID,
                    Fecha = fechaActual,
                    IDUbicacion = UbicacionDepositoID.ID,
                    Observaciones = StringUtils.FormatString("Prestamo a {0}", clienteNombre),
                    IDSucursal = sucursalID.ID,
                    TipoMovimiento = tipoMov
                };
                movimientos.Add(movimiento);

                // Each selection row counts as one unit and becomes its own loan, so loans can be
                // returned one by one.
                foreach (var item in art.ToList())
                {
                    prestamo = new PrestamoMercaderia()
                    {
                        IDUsuarioResponsable = UsuarioResponsableID.ID,
                        IDSKUEmpresa = idSKU.ID,
                        IDCliente = clienteID.ID,
                        EstadoPrestamo = EstadoPrestamo.Prestado,
                        Fecha = fechaActual,
                        Comentarios = item.Comentarios + " - " + Comentarios,
                        IDDepositoOrigen = depositoID.ID,
                        IDMoneda = moneda.ID,
                        PrecioUnitario = precioUnitario
                    };
                    Context.ApplyChanges(prestamo);
                }
            }
            CreateMovimientosStock(movimientos);

            Context.SaveChanges();
            // Only the ID of the last loan created is returned, after SaveChanges has stored it.
            return prestamo.GetEntityID();
        }

        internal void DevolverPrestamo(List<EntityID<PrestamoMercaderia>> prestamosADevolver,
                                       EntityID<Sucursal> IDSucursal)
        {
            if (prestamosADevolver == null)
                throw new ArgumentNullException("prestamosADevolver");

            // Loans whose IDs are not found are left out of the query result without error.
            var idsPrestamos = prestamosADevolver.Select(x => x.ID).ToList();

            var prestamos = Context.EmptyPrestamoMercaderiaSet.Where(x => idsPrestamos.Contains(x.IDPrestamoMercaderia)).ToList();

            var prestamosInvalidos = prestamos.Where(x => x.EstadoPrestamo != EstadoPrestamo.Prestado).ToList();
            // The whole return is rejected if any loan is not in Prestado, and the message lists
            // those IDs separated by ";".
            if (prestamosInvalidos.Any())
            {
                throw new BusinessException(
                    StringUtils.FormatString("El estado de los siguientes prestamos no es el correcto para Devolver. \r\n {0}", prestamosInvalidos.Select(x => x.IDPrestamoMercaderia).Flatten(";")),
                    ExceptionType.WARNING);
            }

            
            var movimientos = new List<MovimientoStock>();
            var tipos = Context._EmptyTipoMovimientoStockSet.Where(x => x.Codigo.Equals("PRESTAMO_POSITIVO")).ToList().FirstOrDefault();
            var fechaActual = DateTime.Now;
            // The client name for every movement comes from the first loaded loan, and this throws
            // if none of the IDs were found.
            var clienteID = prestamos.First().IDCliente;
            var cliente = Context._EmptyClienteSet.FirstOrDefault(x => x.IDCliente == clienteID);
            var clienteNombre = cliente != null ? cliente.FullNombre : "";

            // Returned goods go to the default location of the branch's sales deposit. If that
            // location is null, the Value read in the loop throws.
            var idDepositoDestino = Context.EmptySucursalSet.Where(x => x.IDSucursal == IDSucursal.ID).Select(y => y.DepositoVentas.IDUbicacionDefault).First();

            foreach (var item in prestamos)
            {
                var idDepositoOrigen = idDepositoDestino;
                // Each loan stands for one unit, so each one adds a movement with Cantidad 1.
                var movimiento = new MovimientoStock()
                {
                    IDUsrResponsable = item.IDUsuarioResponsable,
                    Cantidad = 1,
                    IDSKUEmpresa = item.IDSKUEmpresa,
                    Fecha = fechaActual,
                    IDUbicacion = idDepositoOrigen.Value,
                    Observaciones = StringUtils.FormatString("Devolución de {0}", clienteNombre),
                    IDSucursal = IDSucursal.ID,
                    TipoMovimiento = tipos
                };
                movimientos.Add(movimiento);

                item.StartTracking();
                // Setting Devuelto is what keeps this loan from passing the state check above on a
                // later call.
                item.EstadoPrestamo = EstadoPrestamo.Devuelto;
                item.AcceptChanges();
                
                Context.ApplyChanges(item);
            }
            CreateMovimientosStock(movimientos);

            Context.SaveChanges();
        }

        
        internal void PrintPrestamo(List<EntityID<PrestamoMercaderia>> prestamos)
        {
            if (prestamos == null)
                throw new ArgumentNullException("prestamos");

            var docMgr = new DocumentoCommonMgr(this.Context, this.CallerUser, this.Empresa, this.Sucursal);

            var idsPrestamos = prestamos.Select(x => x.ID).ToList();

            // Loads the loans to print and the internal document type for loan documents.
            var prestamosEntities = Context.EmptyPrestamoMercaderiaSet.Where(x => idsPrestamos.Contains(x.IDPrestamoMercaderia)).ToList();
            var tipoDoc = docMgr.GetTipoDocumentoInterno(Enums.TipoDocumento_PrestamoMercaderia_Code);
        }
        
        /// <summary>
        /// Toma la coleccion de SKUS, a cada una que encuentre en el diccionario, le asigna como StockActual el StockReal que haya leido en su consulta de Stock
        /// </summary>
        /// <param name="SKUs"></param>
        /// <param name="idSucursalOrigen"></param>
        public void LoadStockIntoLineasPedido(TrackableCollection<PedidoSKU> SKUs, long idSucursalOrigen)
        {
            // Only the SKU IDs are needed to build the stock query for the order lines.
            var lSKUsEmpresa = SKUs.Select(x => new SKUEmpresaSelectionData { ID = x.IDSKUEmpresa}).ToList();

            // Stock is read for the origin branch alone, without other deposits and without
            // reserved quantities.
            var lStock = GetConsultaStockSKUsEmpresa(
                skus: lSKUsEmpresa,
                idsSucursales: new List<long> { idSucursalOrigen },
                incluirOtrosDepositos: false,
                reservados: false
            );

            // The query must return at most one row per SKU, or ToDictionary throws on the
            // duplicate key.
            var dicStock = lStock.ToDictionary(x => x.IDSkuEmpresa);

            foreach (var detallePedido in SKUs)
            {
                ConsultaStock stockSKUSucursal = null;
                // Lines whose SKU has no stock row keep their current StockActual.
                if (dicStock.TryGetValue(detallePedido.IDSKUEmpresa, out stockSKUSucursal))
                {
                    //lo que hace es cargar el stock en el deposito fisico, que es el deposito de ventas ahora
                    detallePedido.StockActual = (int)stockSKUSucursal.CantDeposito;
                }
            }
        }

        /// <summary>
        /// Pairs a SKU with a stock quantity.
        /// </summary>
        private class StockDepositoSKU
        {
            public long IDSkuEmpresa;
            public double Cantidad;
        }
        
        /// <summary>
        /// Holds, for an order and a SKU, the delivered quantity, which may be null.
        /// </summary>
        private class ResumenRecepcionParcialSKU
        {
            public long IDOrden;
            public long IDSKUEmpresa;
            public double? CantEntregada;
        }
    }
}
