using System;
using System.Collections.Generic;
using System.Linq;
using MileLio.Entities;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using MileLio.Common.BL.Utils;
using MileLio.Common.BL.ParamObjects;

namespace MileLio.Common.BL
{
    /// <summary>
    /// Fachada de la Capa de Negocios. Es 'stateful' (es decir, varios métodos de las fachadas comparten la misma instancia de esta clase)
    /// </summary>
    public partial class CommonFacade
    {
        /// <summary>
        /// Crea una línea de factura a partir de un SKU y la cantidad a facturar.
        /// CONTEXTO: Es utilizado en todas las pantallas que utilizan 'Líneas de Factura' (como por ejemplo: Retail, Órdenes y Consignación)
        /// IMPORTANTE: NO HACE NINGÚN 'SaveChanges', retorna el objeto 'FacturaLinea' ya "insertado" en el MileLioEntities.
        /// </summary>
        /// <param name="sku">SKU del que se desea facturar una unidad</param>
        /// <param name="cantidad">La cantidad (en la unidad de medida del producto) a facturar</param>
        /// <param name="moneda">Moneda en la cual mostrar o facturar (a ser elegida por el usuario, no necesariamente es la del producto)</param>
        /// <param name="precioUnitarioSinImpuestos">El precio del producto (sin impuestos) a facturar SIN APLICAR el descuento global al producto (se le VERIFICA que no esté por debajo del precio mínimo)</param>
        /// <param name="precioUnitarioListaSinImpuestos">El precio del producto según la lista de precios del cliente</param>
        /// <param name="sucursalFactura">Sucursal donde se está facturando (por defecto se utiliza la sucursal donde está el POS, propiedad del CommonFacade)</param>
        /// <param name="formatoTextoFacturaLinea">El formato del texto a incluir con la descripción del producto facturado a partir de los datos de la línea (obtenerlo del paquete 'QryEngine')</param>
        /// <returns>Nueva línea de factura (SIN AGREGAR NI AL CONTEXTO NI A LA COLECCIÓN DE LÍNEAS DE LA FACTURA)</returns>
        public FacturaLinea CreateLineaFacturaRetail(SKUEmpresa sku, double cantidad, Moneda moneda, decimal precioUnitarioSinImpuestos, decimal precioUnitarioListaSinImpuestos,
            Sucursal sucursalFactura, string formatoTextoFacturaLinea, List<CategoriaProducto> allCategorias, bool tipoDocumentoCalculaImpuestos, string codigoEscaneado, 
            Dictionary<Tuple<long, long?>, Imagen> imagenData = null, decimal descuento = 0)
        {
            try
            {
                // Each call opens its own context and disposes of it when the call returns, so the
                // returned line is not tracked by any context that outlives this method.
                using (var context = CreateNewContext())
                {
                    return new FacturacionCommonMgr(context, CallerUser, Empresa, Sucursal).CreateLineaFacturaRetail(sku, cantidad, moneda, precioUnitarioSinImpuestos, precioUnitarioListaSinImpuestos,
                        sucursalFactura, formatoTextoFacturaLinea, allCategorias, tipoDocumentoCalculaImpuestos, codigoEscaneado, imagenData: imagenData, descuento: descuento);
                }
            }
            catch (Exception ex)
            {
                // Every failure is rethrown as the exception HandleException returns, so callers
                // see the business-layer exception type rather than the raw one.
                throw BLExceptionHandler.HandleException(ex);
            }
        }
               /// <summary>
        /// Permite actualizar la cabecera de una factura dado que cambiaron líneas a la misma
        /// </summary>
        /// <param name="factura"></param>
        /// <param name="calculateMedioPagoVale">Por defecto 'TRUE'. Si se indica 'false', al calcularse los Totales, no se actualiza el valor del Medio de Pago Vale</param>
        public void CalculateFacturaTotals(Factura factura, bool calculateMedioPagoVale = true)
        {
            try
            {
                // The totals are computed by the manager on the given Factura object with a
                // short-lived context. Nothing is saved here.
                using (var context = CreateNewContext())
                {
                    new FacturacionCommonMgr(context, CallerUser, Empresa, Sucursal).CalculateFacturaTotals(factura, calculateMedioPagoVale);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }          
    
        

        #region convertir precios

        /// <summary>
        /// Convierte un precio de una moneda a otra, teniendo en cuenta la cotización (registrada en el sistema) del día actual, entre ambas monedas.
        /// </summary>
        /// <param name="precio">Precio a convertir</param>
        /// <param name="monedaOrigen">La moneda del precio indicado</param>
        /// <param name="monedaDestino">La moneda a la que se desea convertir el precio indicado</param>
        /// <param name="invertirValoresCompraVentaAUtilizar">TRUE para utilizar inversamente los valores de COMPRA y VENTA de la cotización entre ambas monedas</param>
        /// <returns>Precio convertido. SI LA FECHA DE COTIZACIÓN <> DE HOY, SE UTILIZA LA ÚLTIMA COTIZACIÓN ACTUALIZADA PREVIA A 'HOY'</returns> 
        public decimal ConvertPrecio(decimal precio, Moneda monedaOrigen, Moneda monedaDestino, bool invertirValoresCompraVentaAUtilizar = false, decimal? ValorCotizacion = null)
        {
            try
            {
                // Same currency returns the price unchanged, without opening a context or applying
                // any exchange rate or rounding. The shortcut applies only when both currencies
                // are non-null.
                if (monedaOrigen != null && monedaDestino != null && monedaOrigen.ID == monedaDestino.ID)
                {
                    return precio;
                }
                using (var context = CreateNewContext())
                {
                    // ValorCotizacion is forwarded only by this overload. The EntityID overload
                    // always lets the manager resolve the exchange rate.
                    return new ProductoCommonMgr(context, CallerUser, Empresa, Sucursal).ConvertPrecio(precio,
                        monedaOrigen.GetEntityID(), monedaDestino.GetEntityID(), invertirValoresCompraVentaAUtilizar, ValorCotizacion: ValorCotizacion);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Convierte un precio de una moneda a otra, teniendo en cuenta la cotización (registrada en el sistema) del día actual, entre ambas monedas.
        /// </summary>
        /// <param name="precio">Precio a convertir</param>
        /// <param name="monedaOrigen">La moneda del precio indicado</param>
        /// <param name="monedaDestino">La moneda a la que se desea convertir el precio indicado</param>
        /// <param name="invertirValoresCompraVentaAUtilizar">TRUE para utilizar inversamente los valores de COMPRA y VENTA de la cotización entre ambas monedas</param>
        /// <returns>Precio convertido. SI LA FECHA DE COTIZACIÓN <> DE HOY, SE UTILIZA LA ÚLTIMA COTIZACIÓN ACTUALIZADA PREVIA A 'HOY'</returns> 
        public Decimal ConvertPrecio(Decimal precio, EntityID<Moneda> monedaOrigen, EntityID<Moneda> monedaDestino, bool invertirValoresCompraVentaAUtilizar = false)
        {
            try
            {
                // Null currencies are rejected before the equality shortcut. Since this is inside
                // the try, the exception is passed through HandleException like any other failure.
                if (monedaOrigen == null)
                {
                    throw new ArgumentNullException("monedaOrigen");
                }
                if (monedaDestino == null)
                {
                    throw new ArgumentNullException("monedaDestino");
                }
                // Equal currency IDs return the price untouched, with no database access.
                if (monedaOrigen.Equals(monedaDestino))
                {
                    return precio;
                }
                using (var context = CreateNewContext())
                {
                    return new ProductoCommonMgr(context, CallerUser, Empresa, Sucursal).ConvertPrecio(precio,
                        monedaOrigen, monedaDestino, invertirValoresCompraVentaAUtilizar);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Dado un valor de tipo Decimal retorna un valor entero basado en el tipo de redondeo proporcionado
        /// </summary>
        /// <param name="value">Valor a redondear</param>
        /// <param name="tipoRedondeo">Tipo de Redondeo que a utilizar</param>
        /// <returns></returns>
        public decimal[] RoundDecimal(decimal value, TipoRedondeo tipoRedondeo)
        {
            try
            {
                // The result is an array, not a single value. Its contents are defined by
                // MathUtils.RoundDecimal for the given TipoRedondeo.
                return MathUtils.RoundDecimal(value, tipoRedondeo);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        #endregion

        #region impuestos

        public decimal CalculateImpuesto(Factura factura, FacturaLinea linea, decimal precio)
        {
            try
            {
                using (var context = CreateNewContext())
                {
                    // The tax is computed by the document manager from the invoice, the line and
                    // the given price. Nothing is saved.
                    return new DocumentoCommonMgr(context, CallerUser, Empresa, Sucursal).CalcularImpuesto(factura, linea, precio);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        #endregion


        /// <summary>
        ///  *IMPORTANTE*  Si tipoConexion = TipoConexion.Servidor entonces utiliza la cadena de conexion del servidor principal
        /// </summary>
        /// <param name="tipo"></param>
        /// <param name="aperturaID"></param>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <param name="tipoConexion"></param>
        /// <returns></returns>
        public List<FacturaSelectionData> GetFacturas(
            TipoFactura? tipo, EntityID<Factura> facturaID, EntityID<ArqueoCaja> aperturaID, bool? suspendidas,
            TipoDocumento tipoDoc = null, Moneda moneda = null, DateTime? fechaDesde = null, DateTime? fechaHasta = null, string serieInterna = null, long? numeroInterno = null,
            string seriePreImpresa = null, long? numeroPreImpreso = null, EntityID<Sucursal> sucursal = null, Cliente cliente = null, POS pos = null, Caja caja = null,
            EntityID<Usuario> idUsuarioVendedor = null, bool soloPendendientesDePago = false, string numeroSerie_Lote = null, long? idFacturaQueAnula = null, bool? intervenidaShopping = null,
            TipoConexion tipoConexion = TipoConexion.Local, int pageNumber = 0, int pageSize = 0)
        {
            try
            {
                //Indica si corresponde cambiar la cadena de conexion de la Fachada a la ubicada en la BD del Servidor Principal o no
                var connectionStr = tipoConexion == TipoConexion.Servidor ? this.GetMainServerConnectionString() : null;

                using (var context = CreateNewContext(connectionStr))
                {
                    return new FacturacionCommonMgr(context, CallerUser, Empresa, Sucursal)
                        .GetFacturas(EsMultiEmpresa, tipo, facturaID != null ? new List<long>() { facturaID.ID } : null, aperturaID, suspendidas, tipoDoc, moneda, fechaDesde,
                        fechaHasta, serieInterna, numeroInterno, seriePreImpresa, numeroPreImpreso, pos, sucursal, cliente, null, caja, 0, TipoIncluirImagen.No, TipoIncluirImagen.No,
                        idUsuarioVendedor, soloPendendientesDePago, numeroSerie_Lote, idFacturaQueAnula, intervenidaShopping, pageNumber, pageSize);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Igual que el otro método de obtencion de facturas, pero usa una lista de ids como criterio de seleccion de facturas.
        /// ADVERTENCIA: No incluye las líneas de Factura. Se deben cargar luego con el método 'CambiarIncluirIVA_Facturaline(FacturaSelectionData[] datos, context)'
        /// que tiene funcionalidades tales como Reparar la cantidas de las notas de credito
        ///Ordena por ID de factura
        /// </summary>
        /// <param name="facturasID">
        /// ADVERTENCIA.. Si viene nulo, se lanza una ArgumentNullException
        /// Si viene vacío, se devuelve un ResultSet Vacío
        /// Si viene lista con elementos, buscará por los id de facturas incluidos específicamente
        /// </param>
        /// <returns></returns>
        public List<FacturaSelectionData> GetFacturas(List<long> facturasID, TipoConexion tipoConexion = TipoConexion.Local)
        {
            try
            {
                // A null list is rejected. Because the throw is inside the try, the caller
                // receives whatever HandleException builds from the ArgumentNullException.
                if (facturasID == null)
                {
                    throw new ArgumentNullException("facturasID");
                }
                // An empty ID list returns an empty result right away, without opening a context
                // or touching the connection.
                if (StringUtils.IsEmpty(facturasID))
                {
                    return new List<FacturaSelectionData>();
                }
                //Indica si corresponde cambiar la cadena de conexion de la Fachada a la ubicada en la BD del Servidor Principal o no
                string connectionStr = tipoConexion == TipoConexion.Servidor ? this.GetMainServerConnectionString() : null;

                using (var context = CreateNewContext(connectionStr))
                {
                    // Multi-company filtering is passed as false here, while the other GetFacturas
                    // overload passes EsMultiEmpresa. Every filter except the ID list is null or
                    // none, so paging uses the manager's defaults.
                    return new FacturacionCommonMgr(context, CallerUser, Empresa, Sucursal).GetFacturas(false, null, facturasID, null, null, null, null,
                        null, null, null, null, null, null, null, null, null, null, null, 0, TipoIncluirImagen.No, TipoIncluirImagen.No, null);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// obtiene una Factura completa con todas sus relaciones cargadas
        /// </summary>
        /// <param name="facturaID"></param>
        /// <returns></returns>
        public FacturaSelectionData GetFactura(EntityID<Factura> facturaID)
        {
            try
            {
                using (var context = this.CreateNewContext())
                {
                    return new FacturacionCommonMgr(context, this.CallerUser, this.Empresa, this.Sucursal).GetFactura(facturaID);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Devuelve las últimas N facturas indicadas del cliente indicado. Las ordena obtenidas por fecha descendentemente, y también las líneas (de cada una)
        /// </summary>
        /// <param name="cliente">Cliente del que se desean obtener las últimas facturas</param>
        /// <param name="lastNfacturas">Número de últimas facturas a buscar</param>
        /// <param name="incluirImagenProd">Indica si se deben incluir las imágenes de los productos facturados</param>
        /// <returns>Facturas obtenidas con todos las relaciones necesarias cargadas</returns>
        public List<FacturaSelectionData> GetUltimasFacturasCliente(Cliente cliente, int lastNfacturas, TipoIncluirImagen incluirImagenProd, TipoIncluirImagen incluirImagenVendedores)
        {
            try
            {
                using (var context = CreateNewContext())
                {
                    // The manager handles the ordering and the N limit. The image options decide
                    // whether product and seller images are loaded.
                    return new FacturacionCommonMgr(context, CallerUser, Empresa, Sucursal)
                        .GetUltimasFacturasCliente(cliente, lastNfacturas, incluirImagenProd, incluirImagenVendedores);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public List<long> GetFacturasSinFirma(DateTime? fechaDesde, DateTime? fechaHasta, bool facturasDeContingencia)
        {
            try
            {
                using (var context = CreateNewContext())
                {
                    // Only invoice IDs are returned. The null date bounds and the contingency flag
                    // are passed through to the manager.
                    return new FacturacionCommonMgr(context, CallerUser, Empresa, Sucursal).GetFacturasSinFirma(fechaDesde, fechaHasta, facturasDeContingencia);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public List<VW_Movimientos_Caja> GetMovimientosCajaByFilter(DateTime? fechaDesde, DateTime? fechaHasta,
            EntityID<TipoMovimientoCaja> tipoMovCaja, EntityID<TipoMedioPago> tipoMedioPago, EntityID<Moneda> moneda, EntityID<Sucursal> sucursal, EntityID<Caja> caja, EntityID<ArqueoCaja> aperturaID, bool incluirDatosPagoTarjeta)
        {
            try
            {
                using (var context = CreateNewContext())
                {
                    // A missing branch filter falls back to the facade's own Sucursal only when a
                    // POS is set. Without a POS, a null branch passes through unchanged.
                    if (sucursal == null && Pos != null)
                    {
                        sucursal = Sucursal.GetEntityID();
                    }
                    // When a POS is set and no register is given, the POS's accumulating register
                    // is used as the filter.
                    if (caja == null && Pos != null)
                    {
                        // A POS with no accumulating register returns an empty list without
                        // querying, rather than querying with no register filter.
                        if (!Pos.IDCajaAcumula.HasValue)
                        {
                            return new List<VW_Movimientos_Caja>();
                        }
                        caja = new EntityID<Caja>(Pos.IDCajaAcumula.Value);
                    }
                    return new FacturacionCommonMgr(context, CallerUser, Empresa, Sucursal).GetMovimientosCajaByFilter(fechaDesde, fechaHasta,
                        tipoMovCaja, tipoMedioPago, moneda, sucursal, caja, aperturaID, incluirDatosPagoTarjeta);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public Tuple<decimal, DateTime> GetSaldoInicialCaja(DateTime? fechaDesde, EntityID<TipoMedioPago> tipoMedioPago, EntityID<Moneda> moneda, Caja caja)
        {
            try
            {
                using (var context = CreateNewContext())
                {
                    // The branch filter is always the facade's Sucursal, whatever branch the given
                    // caja belongs to.
                    return new FacturacionCommonMgr(context, CallerUser, Empresa, Sucursal).GetSaldoInicialCaja(fechaDesde, tipoMedioPago, moneda, Sucursal.GetEntityID(), caja);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public List<TipoMedioPago> GetTiposMedioPagoSucursalHabilitados(QueryHelper qHelper = null, Sucursal sucursal = null)
        {
            // The context comes from the caller's QueryHelper when one is given, so this query
            // runs in the caller's transaction. It is obtained outside the try so that the finally
            // block can reach it. Any exception from GetContext itself is therefore not wrapped by
            // HandleException.
            var context = GetContext(qHelper);

            try
            {
                return new FacturacionCommonMgr(context, CallerUser, Empresa, Sucursal).GetTiposMedioPagoSucursalHabilitados(sucursal);
            }
            catch (Exception ex)
            {
                // The finally block hands disposal to DisposeIfNeeded, which receives the
                // QueryHelper so it can tell a context created here from one owned by the caller.
                throw BLExceptionHandler.HandleException(ex);
            }
            finally { DisposeIfNeeded(qHelper, context); }
        }

        public List<TipoMedioPago> GetAllTiposMedioPagoOrdenados(QueryHelper qHelper = null)
        {
            var context = GetContext(qHelper);

            try
            {
                //OBTENER TODOS LOS MEDIOS DE PAGO
                var tiposOriginales = context.EmptyTipoMedioPagoSet.ToList();
                // The capacity equals the original count because every type ends up in the result
                // exactly once, either in a group or in the trailing remainder.
                var tiposOrdenados = new List<TipoMedioPago>(tiposOriginales.Count);
                //PRIMERO LOS ELECTRÓNICOS
                tiposOrdenados.AddRange(tiposOriginales.Where(x => x.TipoMPago == TipoMPago.CompraElectronica).OrderBy(x => x.Nombre).ToList());
                //SEGUNDO LOS VALES
                tiposOrdenados.AddRange(tiposOriginales.Where(x => x.TipoMPago == TipoMPago.CompraVale).OrderBy(x => x.Nombre).ToList());
                //TERCERO EL ACOPIO
                tiposOrdenados.AddRange(tiposOriginales.Where(x => x.TipoMPago == TipoMPago.Acopio).OrderBy(x => x.Nombre).ToList());
                //CUARTO COMPRA TRANSFERENCIA
                tiposOrdenados.AddRange(tiposOriginales.Where(x => x.TipoMPago == TipoMPago.CompraTransferencia).OrderBy(x => x.Nombre).ToList());
                //QUINTO COMPRA EFECTIVO
                tiposOrdenados.AddRange(tiposOriginales.Where(x => x.TipoMPago == TipoMPago.CompraEfectivo).OrderBy(x => x.Nombre).ToList());
                //SEXTO COMPRA TARJETA
                tiposOrdenados.AddRange(tiposOriginales.Where(x => x.TipoMPago == TipoMPago.CompraTarjeta).OrderBy(x => x.Nombre).ToList());
                //LOS DEMAS
                tiposOrdenados.AddRange(tiposOriginales.Where(x => x.TipoMPago == TipoMPago.EmpresaCompraCetificadoMercadoPago).OrderBy(x => x.Nombre).ToList());
                // Any type whose TipoMPago matches none of the groups above is found here. Except
                // compares by the entity's equality, and every listed type comes from the same
                // tiposOriginales list, so only the unlisted types remain.
                var tiposNoIncluidos = tiposOriginales.Except(tiposOrdenados.ToList());
                if (tiposNoIncluidos.Any())
                {
                    //BreakPoint
                    System.Windows.WindowExtensions.BreakIntoDebugger();
                    // Unlisted types go at the end, in the order the set returned them, without
                    // sorting by name. This guarantees that every type is returned exactly once.
                    tiposOrdenados.AddRange(tiposNoIncluidos);
                }

                return tiposOrdenados;
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally { DisposeIfNeeded(qHelper, context); }
        }

       

        public void CambiarVencimientoVale(EntityID<Vale> idVale, DateTime nuevoVencimiento)
        {
            try
            {
                if (idVale == null)
                {
                    throw new ArgumentNullException("idVale");
                }
                using (var context = CreateNewContext())
                {
                    // The voucher is looked up by IDDocumento, which is the key matched against
                    // the given EntityID.
                    Vale entidad = context.EmptyValeSet.Where(x => x.IDDocumento == idVale.ID).FirstOrDefault();
                    // A missing voucher is reported as EntityNotFoundException carrying the
                    // requested ID. HandleException then processes it.
                    if (entidad == null)
                    {
                        throw new EntityNotFoundException(typeof(Vale), idVale.ID);
                    }
                    entidad.Vencimiento = nuevoVencimiento;
                    // ApplyChanges followed by SaveChanges persists only this voucher's new due
                    // date, in a context used for this one operation.
                    context.ApplyChanges(entidad);
                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public void CambiarVencimientoFactura(EntityID<FacturaVencimiento> idFacturaVto, DateTime nuevoVencimiento)
        {
            try
            {
                if (idFacturaVto == null)
                {
                    throw new ArgumentNullException("idFacturaVto");
                }
                using (var context = CreateNewContext())
                {
                    // The due-date row is matched by IDFacturaVencimiento. A missing row raises
                    // EntityNotFoundException with the requested ID.
                    FacturaVencimiento entidad = context.EmptyFacturaVencimientoSet.Where(x => x.IDFacturaVencimiento == idFacturaVto.ID).FirstOrDefault();
                    if (entidad == null)
                    {
                        throw new EntityNotFoundException(typeof(FacturaVencimiento), idFacturaVto.ID);
                    }
                    entidad.FechaVencimiento = nuevoVencimiento;
                    // Only FechaVencimiento changes. It is saved immediately in this method's own
                    // context.
                    context.ApplyChanges(entidad);
                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        /// <summary>
        /// Asocia la Gif Card ingresada como medio de pago de un Vale (por debajo no la graba en la Factura, solo en el Pago de Vale)
        /// </summary>
        /// <param name="IDVale">Documento que contiene el Pago con los datos de la MP</param>
        /// <param name="GiftCardCod">Código del Prepago</param>
        public void AsociarGiftCardVale(EntityID<Vale> IDVale, string GiftCardCod)
        {
            try
            {
                using (var context = CreateNewContext())
                {
                    var facturacionMgr = new FacturacionCommonMgr(context, CallerUser, Empresa, Sucursal);

                    // The manager stages the gift-card link, and the single SaveChanges below
                    // persists it. If the manager throws, nothing is saved.
                    facturacionMgr.AsociarGiftCardVale(IDVale, GiftCardCod);

                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                // The exception handler receives the Orden type name as context for this
                // operation.
                throw BLExceptionHandler.HandleException(ex, typeof(Orden).Name);
            }
        }
        /// <summary>
        /// Obtiene el vale con la GiftCard cargada,si existe
        /// </summary>
        /// <param name="IDValeORCodigoGift"></param>
        /// <returns></returns>
        public SearchValeParam SearchVale(string IDValeORCodigoGift)
        {
            try
            {
                using (var context = CreateNewContext())
                {
                    // The string may be either a voucher ID or a gift-card code. Interpreting it
                    // is left to the manager.
                    return new FacturacionCommonMgr(context, CallerUser, Empresa, Sucursal)
                        .SearchVale(IDValeORCodigoGift);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex, typeof(Orden).Name);
            }
        }

        #region Listas de Precios

        /// <summary>
        /// Obtiene una lista de precios con los filtros indicados
        /// </summary>
        /// <param name="nombre">Un valor null hará que esta condición de búsqueda sea ignorada</param>
        /// <param name="descripcion">Un valor null hará que esta condición de búsqueda sea ignorada</param>
        /// <param name="soloActivas">Un valor false hará que esta condición de búsqueda sea ignorada</param>
        /// <param name="qHelper">Es el QueryHelper de la transacción actual (puede ser NULL)</param>
        /// <returns></returns>
        public List<ListaPrecioSelectionData> GetListasPreciosByFilters(string nombre, string descripcion, bool soloActivas = false, QueryHelper qHelper = null)
        {
            // The same shared-context pattern applies: with a QueryHelper, the caller's context is
            // used and its lifetime stays with DisposeIfNeeded.
            var context = GetContext(qHelper);

            try
            {
                return new ProductoCommonMgr(context, CallerUser, Empresa, Sucursal).GetListasPreciosByFilters(nombre, descripcion, soloActivas);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally { DisposeIfNeeded(qHelper, context); }
        }

        public ListaPrecio GetListaPreciosByID(long id, QueryHelper qHelper = null)
        {
            var context = GetContext(qHelper);

            try
            {
                return new ProductoCommonMgr(context, CallerUser, Empresa, Sucursal).GetListaPreciosByID(id);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally { DisposeIfNeeded(qHelper, context); }
        }

        /// <summary>
        /// Obtiene la lista de precios con todos sus objetos cargados
        /// </summary>
        /// <param name="idListaPrecios">ID de la lista requerida</param>
        /// <param name="recursivo">INUTILIZADO por el momento, se pasa (pero no se usa) en la llamada al método 
        /// 'GetListaPreciosWithAllSKUsLoaded(long idListaPrecios, long idEmpresa, bool recursivo, 
        /// bool soloConActividadImpacto, bool soloConSKUCompuestos, bool soloConSKUActivos, string logPath)'
        /// del paquete 'PromocionesEngine'</param>
        /// <param name="qHelper">Es el QueryHelper de la transacción actual (puede ser NULL)</param>
        /// <returns></returns>
        public ListaPrecioSelectionData GetListaPreciosWithAllSKUsLoaded(long idListaPrecios, bool recursivo, QueryHelper qHelper, bool includeCategoriasSKU = false)
        {
            // The recursivo flag is forwarded as is. includeCategoriasSKU defaults to false, so
            // SKU categories are not loaded unless asked for.
            var context = GetContext(qHelper);

            try
            {
                return new ProductoCommonMgr(context, CallerUser, Empresa, Sucursal)
                    .GetListaPreciosWithAllSKUsLoaded(idListaPrecios, recursivo, includeCategoriasSKU);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally { DisposeIfNeeded(qHelper, context); }
        }
       
        public void DeleteListaPrecio(EntityID<ListaPrecio> entityId)
        {
            try
            {
                using (var context = CreateNewContext())
                {
                    var mgr = new ProductoCommonMgr(context, this.CallerUser, this.Empresa, this.Sucursal);
                    // The deletion staged by the manager is committed here in one SaveChanges on a
                    // context used only for this call.
                    mgr.DeleteListaPrecio(entityId);
                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex, typeof(Orden).Name);
            }
        }

        public decimal? GetPrecioRealSKUEmpresa(ListaPrecioSelectionData listaPrecio, long idSKUEmpresa)
        {
            try
            {
                // This is a pure in-memory lookup on the already-loaded price list, with no
                // context or database access. It returns null when the manager finds no price.
                return ProductoCommonMgr.GetPrecioRealSKUEmpresa(listaPrecio, idSKUEmpresa);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public static ListaPrecioSelectionData GetPreciosListaCompleta(ListaPrecioSelectionData listaPrecio)
        {
            try
            {
                // This method is static and runs without a context, so it can be called without a
                // facade instance.
                return ProductoCommonMgr.GetPreciosListaCompleta(listaPrecio);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        #endregion

        #region ListaPrecioSucursal

        public ListaPrecioSucursal GetListaPrecioSucursal(long idSucursal, long idListaPrecio, QueryHelper qHelper = null)
        {
            var context = GetContext(qHelper);

            try
            {
                // The branch and list IDs are passed as given, not taken from the facade's
                // Sucursal. The caller's context is used when a QueryHelper is given.
                return new ProductoCommonMgr(context, CallerUser, Empresa, Sucursal).GetListaPrecioSucursal(idSucursal, idListaPrecio);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally { DisposeIfNeeded(qHelper, context); }
        }

        public List<ListaPrecioSucursal> GetListasPreciosSucursal(long idSucursal, QueryHelper qHelper = null)
        {
            var context = GetContext(qHelper);

            try
            {
                // All price lists for the given branch ID are returned, independent of the
                // facade's own Sucursal.
                return new ProductoCommonMgr(context, CallerUser, Empresa, Sucursal).GetListasPreciosSucursal(idSucursal);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally { DisposeIfNeeded(qHelper, context); }
        }

        #endregion

        #region Costos

        /// <summary>
        /// Obtiene la lista de costos de los SKUs indicados.
        /// La clave del diccionario resultado es el ID del SKU; el valor es una tupla conteniendo al EntityID del SKU y al Costo obtenido.
        /// La tupla contiene además un valor de tipo string que puede existir (por ejemplo si no encontró el costo correspondiente) un mensaje de error / warning.
        /// Si no existe data, retorna el diccionario vacío.
        /// </summary>
        /// <param name="skus">IDs de los SKUs</param>
        /// <param name="ConvertToMonedaLocal">Indica si los precios de costos retornados se convierten a la moneda local de la Empresa o si se retornan en su moneda original</param>
        /// <param name="qHelper">Es el QueryHelper de la transacción actual (puede ser NULL)</param>
        /// <returns>Diccionario cuya clave es el ID del SKU y cuyo valor es una tupla con: EntityID del SKU, costo y mensaje de error.
        /// Es un diccionario vacío si no se encontraron costos con los SKUs pasados por parámetro.</returns>
        public Dictionary<long, Tuple<EntityID<SKUEmpresa>, decimal, string>> GetCostosSKUs(IEnumerable<long> skus, bool ConvertToMonedaLocal = true, QueryHelper qHelper = null)
        {
            // Costs are converted to the company's local currency unless ConvertToMonedaLocal is
            // false. The caller's context is used when a QueryHelper is given.
            var context = GetContext(qHelper);

            try
            {
                return new ProductoCommonMgr(context, CallerUser, Empresa, Sucursal).GetCostosSKUs(skus, ConvertToMonedaLocal);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally { DisposeIfNeeded(qHelper, context); }
        }

        #endregion
    }
}
