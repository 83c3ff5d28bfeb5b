/*
 * Exposes loyalty-card, customer, employee, invoice-assignment and pricing operations on the
 * partial CommonFacade class. Each method gets a context in one of two ways. Some open their own
 * with CreateNewContext inside a using block. Others take one from GetContext(qHelper) and hand it
 * back to DisposeIfNeeded with the same qHelper in finally, so the release runs on success and
 * failure alike. Most of the work is delegated to manager classes built from that context plus
 * CallerUser, Empresa and Sucursal. Writes become permanent only through the facade's own
 * SaveChanges call, and every caught exception is rethrown through
 * BLExceptionHandler.HandleException.
 */
using System.Data;
using System.Data.Entity.Core.Objects;
using System.Linq.Expressions;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Common.BL.Utils;
using MileLio.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;

namespace MileLio.Common.BL {
    public partial class CommonFacade {

        #region METODOS TARJETAS FIDELIZACION
        /// <summary>
        /// Overwrites the card's balance with the given absolute value rather than adding to it,
        /// and creates no MovimientoFidelizacion row. The null check sits inside the try, so even
        /// the ArgumentNullException is rethrown through BLExceptionHandler.
        /// </summary>
        public void UpdatePuntosTarjetaFid(EntityID<FidelizacionCliente> idFidelizacion, decimal puntos) {
            try {
                if (idFidelizacion == null) throw new ArgumentNullException("idFidelizacion");

                using (MileLioEntities context = this.CreateNewContext()) {
                    // A missing card is reported as EntityNotFoundException carrying the
                    // TarjetaFidelizacion type and the requested ID, not as a null result.
                    FidelizacionCliente dbTarjeta = context.FidelizacionClienteSet.Where(x => x.IDFidelizacionCliente == idFidelizacion.ID).FirstOrDefault();

                    if (dbTarjeta == null)
                        throw new EntityNotFoundException(typeof(TarjetaFidelizacion), idFidelizacion.ID);

                    dbTarjeta.Puntos = puntos;

                    context.SaveChanges();
                }
            } catch (Exception ex) {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Records a manual points movement and adjusts the card balance by the same signed amount,
        /// so the stored balance changes by exactly the value written in the movement row. Example:
        /// a balance of 100 with puntosAgregar 30 and agregar false gives sinal -1, a movement of
        /// -30 and a new balance of 70.
        /// </summary>
        public void MovimientoFidelizacionManual(EntityID<FidelizacionCliente> idFidelizacion, decimal puntosAgregar, bool agregar, string observaciones) {
            try {
                // agregar only picks the sign, so the caller passes puntosAgregar as a magnitude;
                // a negative puntosAgregar would invert the direction.
                int sinal = agregar ? 1 : -1;

                if (idFidelizacion == null) throw new ArgumentNullException("idFidelizacion");

                using (MileLioEntities context = this.CreateNewContext()) {
                    FidelizacionCliente dbTarjeta = context.FidelizacionClienteSet.Where(x => x.IDFidelizacionCliente == idFidelizacion.ID).FirstOrDefault();

                    if (dbTarjeta == null)
                        throw new EntityNotFoundException(typeof(TarjetaFidelizacion), idFidelizacion.ID);

                    // Validated before anything is staged, so a rejected movement writes nothing.
                    // Example: a balance of 20 minus 30 would give -10 and throws, while a result
                    // of exactly 0 is allowed.
                    if (dbTarjeta.Puntos + (puntosAgregar * sinal) < 0)
                        throw new ErrorDeProgramacionException("El movimiento de fidelización provoca puntos negativos");

                    // The movement takes the card's retail client, the current Empresa and the
                    // local time, and its Puntos already carries the sign.
                    MovimientoFidelizacion movimiento = new MovimientoFidelizacion {
                        IDCliente = dbTarjeta.IDClienteRetail,
                        IDFidelizacionCliente = idFidelizacion.ID,
                        Observaciones = observaciones,
                        Puntos = puntosAgregar * sinal,
                        Fecha = DateTime.Now,
                        IDEmpresa = Empresa.IDEmpresa,
                        tTipoMovimiento = 0
                    };

                    // The new movement and the changed card are both registered on the same
                    // context, so the single SaveChanges below persists them together or not at
                    // all.
                    context.ApplyChanges(movimiento);

                    dbTarjeta.Puntos += puntosAgregar * sinal;

                    context.ApplyChanges(dbTarjeta);

                    context.SaveChanges();
                }
            } catch (Exception ex) {
                throw BLExceptionHandler.HandleException(ex);
            }
        }


        /// <summary>
        /// Thin wrapper: the points-to-money rule lives in FacturacionCommonMgr, and the facade
        /// only supplies a short-lived context.
        /// </summary>
        public decimal ConvertPuntosToMoneda(decimal puntos, TarjetaFidelizacion tarjeta) {

            try {
                using (MileLioEntities context = this.CreateNewContext()) {
                    FacturacionCommonMgr manager = new FacturacionCommonMgr(context, this.CallerUser, Empresa, Sucursal);
                    return manager.ConvertPuntosToMoneda(puntos, tarjeta);
                }
            } catch (Exception ex) {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Passes esGeneracionPuntos through unchanged, letting the manager apply a different rule
        /// when points are being earned rather than spent.
        /// </summary>
        public decimal ConvertMonedaToPuntos(decimal precio, EntityID<Moneda> moneda, TarjetaFidelizacion tarjeta, bool esGeneracionPuntos = false) {
            try {
                using (MileLioEntities context = this.CreateNewContext()) {
                    FacturacionCommonMgr manager = new FacturacionCommonMgr(context, this.CallerUser, Empresa, Sucursal);
                    return manager.ConvertMonedaToPuntos(precio, moneda, tarjeta, esGeneracionPuntos);
                }
            } catch (Exception ex) {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Looks up a card by its numeric card number, not by entity ID; any null or not-found
        /// handling is left to the manager.
        /// </summary>
        public FidelizacionCliente SearchTarjetaFidelizacion(long numero, MileLio.Common.BL.Utils.QueryHelper qHelper = null) {
            var context = GetContext(qHelper);
            try {
                FacturacionCommonMgr manager = new FacturacionCommonMgr(context, this.CallerUser, Empresa, Sucursal);
                return manager.SearchTarjetaFidelizacion(numero);
            } catch (Exception ex) {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally {
                this.DisposeIfNeeded(qHelper, context);
            }
        }

        /// <summary>
        /// Returns the loyalty cards linked to one client, using the caller's context when a
        /// QueryHelper is supplied.
        /// </summary>
        public List<FidelizacionCliente> GetTarjetasFidelizacionByCliente(EntityID<Cliente> Cliente, MileLio.Common.BL.Utils.QueryHelper qHelper = null) {
            var context = GetContext(qHelper);
            try {
                FacturacionCommonMgr manager = new FacturacionCommonMgr(context, this.CallerUser, Empresa, Sucursal);
                return manager.GetTarjetasFidelizacionByCliente(Cliente);
            } catch (Exception ex) {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally {
                this.DisposeIfNeeded(qHelper, context);
            }
        }

        public List<MovimientoFidelizacionSelectionData> GetMovimientosFidelizacionByCliente(EntityID<Cliente> Cliente, EntityID<TarjetaFidelizacion> TarjetaFidelizacion, DateTime? FechaDesde = null, QueryHelper qHelper = null) {
            // The qHelper is not used to choose the context: the query always opens a new context
            // on the main server connection string. qHelper is only passed to DisposeIfNeeded, and
            // the using block disposes the context afterwards regardless.
            var mainConnectionString = this.GetMainServerConnectionString();
            using (var context = this.CreateNewContext(mainConnectionString)) {
                try {
                    FacturacionCommonMgr manager = new FacturacionCommonMgr(context, this.CallerUser, Empresa, Sucursal);
                    // FechaDesde is optional; null is passed straight to the manager.
                    return manager.GetMovimientosFidelizacionByCliente(Cliente, TarjetaFidelizacion, FechaDesde);
                }
                catch (Exception ex) {
                    throw BLExceptionHandler.HandleException(ex);
                }
                finally {
                    this.DisposeIfNeeded(qHelper, context);
                }
            }
        }

        #endregion

        
        #region METODOS CLIENTES

        /// <summary>
        /// Saves a wholesale client through change tracking, so the same method serves inserts and
        /// updates depending on the entity's tracked state.
        /// </summary>
        public void SaveClienteMayorista(ClienteMayorista e) {
            try {
                using(MileLioEntities context = this.CreateNewContext()) {
                    // The creating branch is stamped only when it is unset, so an existing value
                    // is never overwritten. With no current Sucursal it stays null.
                    if (!e.IDSucursalCreacion.HasValue) {
                        e.IDSucursalCreacion = Sucursal == null ? null : (long?) Sucursal.ID;
                    }

                    context.ApplyChanges(e);

                    context.SaveChanges();
                    // AcceptChanges runs only after SaveChanges succeeds, so a failed save leaves
                    // the entity still carrying its pending changes for a retry.
                    e.AcceptChanges();
                }
            }catch(Exception ex) {
                // The entity itself is handed to the exception handler so the error can refer to
                // it.
                throw BLExceptionHandler.HandleException(ex, e);
            }
        }

        /// <summary>
        /// The manager only stages the deletion on the context; nothing reaches the database until
        /// the SaveChanges that follows.
        /// </summary>
        public void DeleteClienteMayorista(EntityID<Cliente> entityID) {

            try {
                using (MileLioEntities context = CreateNewContext()) {
                    ClienteCommonMgr manager = new ClienteCommonMgr(context, CallerUser, Empresa, Sucursal);
                    manager.DeleteClienteMayorista(entityID);

                    context.SaveChanges();
                }
            } catch (Exception ex) {
                // The handler receives the Orden type name as its context.
                throw BLExceptionHandler.HandleException(ex, typeof(Orden).Name);
            }
        }


        /// <summary>
        /// Returns the category discount as a double. sucursalID may be null, in which case the
        /// manager decides which branch applies.
        /// </summary>
        public double GetDescuentoCategoriaCliente(CategoriaClienteRetail categoriaCliente, EntityID<Sucursal> sucursalID = null) {
            try {
                using (MileLioEntities context = this.CreateNewContext()) {
                    ClienteCommonMgr manager = new ClienteCommonMgr(context, this.CallerUser, Empresa, Sucursal);
                    return manager.GetDescuentoCategoriaCliente(categoriaCliente, sucursalID);
                }
            } catch (Exception ex) {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        /// <summary>
        /// Unlike its neighbours, qHelper has no default here, so callers must pass it explicitly,
        /// even if null.
        /// </summary>
        public ListaPrecio GetListaPreciosCategoriaCliente(CategoriaClienteRetail categoriaCliente, QueryHelper qHelper, EntityID<Sucursal> sucursalID = null) {
            var context = GetContext(qHelper);
            try {
                ClienteCommonMgr manager = new ClienteCommonMgr(context, this.CallerUser, Empresa, Sucursal);
                return manager.GetListaPreciosCategoriaCliente(categoriaCliente, sucursalID);
            } catch (Exception ex) {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally {
                DisposeIfNeeded(qHelper, context);
            }
        }
        public ClienteFinalRetail GetClienteRetailByID(long id, QueryHelper qHelper = null) {
            var context = GetContext(qHelper);
            try {
                // Reads from the base Cliente set filtered to the ClienteFinalRetail subtype and
                // eager-loads the related data for display. It returns null when no retail client
                // has that ID.
                return context.CreateObjectSet<Cliente>().OfType<ClienteFinalRetail>()
                    .Include(x => x.Empresa)
                    .Include(x => x.CategoriaCliente)
                    .Include(x => x.TipoDocIdentidad)
                    .Include(x => x.Direcciones)
                    .Include(x => x.SucursalCreacion)
                    .Include(x => x.Fidelizaciones.FirstOrDefault().TarjetaFidelizacion)
                    .Where(x => x.IDCliente == id).FirstOrDefault();
            } catch (Exception ex) {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally {
                this.DisposeIfNeeded(qHelper, context);
            }
        }

        public ClienteMayorista GetClienteMayoristaByID(long id, QueryHelper qHelper = null) {
            var context = GetContext(qHelper);
          
            try {
                // Same pattern for the ClienteMayorista subtype, loading the company data,
                // contact, seller and price list in one query. It returns null when the ID is not
                // a wholesale client.
                return context.CreateObjectSet<Cliente>().OfType<ClienteMayorista>()
                    .Include(x => x.Empresa)
                    .Include(x => x.CategoriaCliente)
                    .Include(x => x.DatosEmpresa.Contacto)
                    .Include(x => x.DatosEmpresa.Direcciones.FirstOrDefault().Direccion)
                    .Include(x => x.Vendedor)
                    .Include(x => x.ListaPrecios)
                    .Where(x => x.IDCliente == id).FirstOrDefault();
            } catch (Exception ex) {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally {
                DisposeIfNeeded(qHelper, context);
            }
        }
        public List<SistemaExterno> GetSistemasExternos() {
            try {
                using (MileLioEntities context = this.CreateNewContext()) {
                    // Returns every row of the set with no filter by Empresa or Sucursal in this
                    // method.
                    return context.SistemaExternoSet.ToList();
                }
            } catch (Exception ex) {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        public List<CuentaCliente> GetSistemasExternosCliente(EntityID<ClienteFinalRetail> cliente) {
            try {
                using (MileLioEntities context = this.CreateNewContext()) {
                    ClienteCommonMgr manager = new ClienteCommonMgr(context, CallerUser, Empresa, Sucursal);
                    // Delegates to ClienteCommonMgr, which resolves the client's accounts in
                    // external systems.
                    return manager.GetSistemasExternosCliente(cliente);
                }
            } catch (Exception ex) {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public String GetMailCliente(long idCliente) {
            try {
                using(MileLioEntities context = this.CreateNewContext()) {
                    // Projects only the Email column. A null result means either no client has
                    // that ID or the client has no email; the two cases cannot be told apart.
                    return context.EmptyClienteSet.Where(x => x.IDCliente == idCliente).Select(x => x.Email).FirstOrDefault();
                }
            }catch(Exception ex) {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        #endregion

        #region EMPLEADOS

        public Empleado GetEmpleadoByID(long id, QueryHelper qHelper = null) {
            var context = this.GetContext(qHelper);
            try {
                // Delegates the lookup to GenericCommonMgr with the shared or owned context chosen
                // by GetContext.
                GenericCommonMgr manager = new GenericCommonMgr(context, this.CallerUser, Empresa, Sucursal);
                return manager.GetEmpleadoByID(id);
            } catch (Exception ex) {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally {
                this.DisposeIfNeeded(qHelper, context);
            }
        }

        public virtual void SaveEmpleado(Empleado e, EntityID<Sucursal> idSucursal = null) {
        }

        public List<EmpleadoSelectionData> GetEmpleadosByFilter(string codigoBarrasOrNumeroEmpleado, string nombre, string apellido, string documentoIdentidad, string user, long? idTipoEmpleado, bool? esVendedorMayorista, Zona zona, bool incluirFoto = false, bool soloHabilitados = true, QueryHelper qHelper = null) {
            var context = this.GetContext(qHelper);
            try {
                SeguridadCommonMgr manager = new SeguridadCommonMgr(context, this.CallerUser, Empresa, Sucursal);

                // compartir stays false outside multi-company mode, and the parameter is not read
                // at all.
                bool compartir = false;
                if (this.EsMultiEmpresa) {
                    // Picks the most specific scope that implements ISTEntity: the Sucursal first,
                    // then the Empresa, and finally the GrupoComercial. The `as` casts yield null
                    // when the object is missing or does not implement the interface.
                    ISTEntity istEntity = this.Sucursal as ISTEntity ?? this.Empresa as ISTEntity ?? this.GrupoComercial;
                    // compartir is the negation of the parameter, whose default is true. Example:
                    // a parameter value of true gives compartir false, and false gives compartir
                    // true.
                    compartir = !GetValorParametro(istEntity, ParametrosCodes.COMPARTIR_EMPLEADOS_EMPRESAS, true).GetBoolean();
                }
                // incluirFoto defaults to false and soloHabilitados to true, so a plain call
                // returns only enabled employees without photos.
                return manager.GetEmpleadosByFilter(codigoBarrasOrNumeroEmpleado, nombre, apellido, documentoIdentidad, user, idTipoEmpleado, esVendedorMayorista, zona, incluirFoto, soloHabilitados, compartir);
            } catch (Exception ex) {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally {
                this.DisposeIfNeeded(qHelper, context);
            }
        }


        public object GetVentasEmpleados(DateTime filtroDesde) {
            try {
                using (MileLioEntities context = this.CreateNewContext()) {
                    FacturacionCommonMgr manager = new FacturacionCommonMgr(context, CallerUser, Empresa, Sucursal);
                    // Returns an untyped object, so callers must know the manager's concrete
                    // result shape to use it.
                    return manager.GetVentasEmpleados(filtroDesde);
                }
            } catch (Exception ex) {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Retorna la correspondencia entre el Empleado en vistas de Sucursal y los fijos entre las vistas de Sucursal y de Empresa
        /// </summary>
        /// <returns>Tuple(SucursalEmpleadosVar, SucursalEmpleadosFijos)</returns>
        public System.Tuple<SucursalEmpleadosVar, SucursalEmpleadosFijos> GetPuestoEmpleadoPorDefectoOExcepcionEnSucursal(EntityID<Empleado> empleadoID, Sucursal sucursalOverride = null, QueryHelper qHelper = null) {
            // sucursalOverride is passed through to the manager, so the lookup can target a branch
            // other than the facade's current Sucursal.
            var context = this.GetContext(qHelper);
            try {
                SeguridadCommonMgr manager = new SeguridadCommonMgr(context, this.CallerUser, Empresa, Sucursal);
                return manager.GetPuestoEmpleadoPorDefectoOExcepcionEnSucursal(empleadoID, sucursalOverride);
            } catch (Exception ex) {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally {
                this.DisposeIfNeeded(qHelper, context);
            }
        }

        public void DeleteEmpleado(EntityID<Cliente> entityID) {

            try {
                // Delegates to ClienteCommonMgr.DeleteEmpleado with a Cliente-typed ID and commits
                // the staged deletion with SaveChanges.
                using (MileLioEntities context = CreateNewContext()) {
                    ClienteCommonMgr manager = new ClienteCommonMgr(context, CallerUser, Empresa, Sucursal);
                    manager.DeleteEmpleado(entityID);

                    context.SaveChanges();
                }
            } catch (Exception ex) {
                throw BLExceptionHandler.HandleException(ex, typeof(Orden).Name);
            }
        }
        #endregion

        public long AsignarSucursalPOSFactura(EntityID<Factura> factura, EntityID<Sucursal> idSucursal, EntityID<POS> idPOS, string observaciones) {
            try {
                // A zero ID is rejected the same way as a null one, before any context is opened.
                if (factura == null || factura.ID == 0)
                    throw new ArgumentNullException("factura");

                using (MileLioEntities context = CreateNewContext()) {

                    FacturacionCommonMgr manager = new FacturacionCommonMgr(context, CallerUser, Empresa, Sucursal);
                    // The manager applies the branch, POS and notes to the invoice, and the
                    // SaveChanges below commits them.
                    manager.AsignarSucursalPOSFactura(factura, idSucursal, idPOS, observaciones);

                    context.SaveChanges();

                    // Returns the ID of the invoice that was passed in, not a new identifier.
                    return factura.ID;
                }
            } catch (Exception ex) {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Full overload: the client, currency and price-list override are forwarded to the manager
        /// together with the branch being queried.
        /// </summary>
        public decimal GetPrecioSKUEmpresaRetail(long idSKUEmpresa, long? idClienteRetail, Moneda moneda, ListaPrecio listaOverride
            , Sucursal sucursalAConsultar, QueryHelper qHelper = null) {
            var context = GetContext(qHelper);
            try {
                ProductoCommonMgr manager = new ProductoCommonMgr(context, CallerUser, Empresa, Sucursal);
                return manager.GetPrecioSKUEmpresaForFacturacion(idSKUEmpresa, idClienteRetail, moneda, listaOverride
                    , sucursalAConsultar);
            } catch (Exception ex) {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally {
                DisposeIfNeeded(qHelper, context);
            }
        }

        public decimal GetPrecioSKUEmpresaRetail(long idSKUEmpresa, Sucursal sucursalAConsultar, QueryHelper qHelper = null) {
            var context = GetContext(qHelper);
            try {
                ProductoCommonMgr manager = new ProductoCommonMgr(context, CallerUser, Empresa, Sucursal);
                // Shorter overload: client, currency and list override are all null, so the
                // manager's own defaults decide which price applies.
                return manager.GetPrecioSKUEmpresaForFacturacion(idSKUEmpresa, idCliente:null, moneda: null, null, sucursalAConsultar);
            } catch (Exception ex) {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally {
                DisposeIfNeeded(qHelper, context);
            }
        }
        /// <summary>
        /// Batch form of the single-SKU price lookup with client, currency and list override left
        /// null. It returns SKU ID and price pairs.
        /// </summary>
        public List<KeyValuePair<long, decimal>> GetPreciosSKUsEmpresaForSales(List<long> skusEmpresa, Sucursal sucursalAConsultar
            , QueryHelper qHelper = null) {
            var context = GetContext(qHelper);
            try {
                ProductoCommonMgr manager = new ProductoCommonMgr(context, CallerUser, Empresa, Sucursal);
                return manager.GetPreciosSKUsEmpresaForSales(skusEmpresa, idCliente: null, moneda: null, null
                    , sucursalAConsultar);
            } catch (Exception ex) {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally {
                DisposeIfNeeded(qHelper, context);
            }
        }
        /// <summary>
        /// Batch form with the full set of pricing inputs, forwarded unchanged to
        /// ProductoCommonMgr.
        /// </summary>
        public List<KeyValuePair<long, decimal>> GetPreciosSKUsEmpresaForSales(List<long> skusEmpresa, long? idClienteRetail
            , Moneda moneda, ListaPrecio listaOverride, Sucursal sucursalAConsultar, QueryHelper qHelper = null) {
            var context = GetContext(qHelper);
            try {
                ProductoCommonMgr manager = new ProductoCommonMgr(context, CallerUser, Empresa, Sucursal);
                return manager.GetPreciosSKUsEmpresaForSales(skusEmpresa, idClienteRetail, moneda, listaOverride
                    , sucursalAConsultar);
            } catch (Exception ex) {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally {
                DisposeIfNeeded(qHelper, context);
            }
        }

        /// <summary>
        /// Converts an amount between two currencies through ProductoCommonMgr's interbank-rate
        /// conversion.
        /// </summary>
        public decimal GetPrecioCotizacionInterbancaria(decimal precio, EntityID<Moneda> monedaOrigen, EntityID<Moneda> monedaDestino, QueryHelper qHelper = null) {
            var context = GetContext(qHelper);
            try {
                ProductoCommonMgr manager = new ProductoCommonMgr(context, CallerUser, Empresa, Sucursal);
                return manager.ConvertPrecioCotizInterbancaria(precio, monedaOrigen, monedaDestino);
            } catch (Exception ex) {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally {
                DisposeIfNeeded(qHelper, context);
            }
        }

        public FacturaLinea CreateLineaFacturaRetail(SKUEmpresa sku, double cantidad, Cliente cliente, Moneda moneda
            , ListaPrecio listaOverride, Sucursal sucursalFactura, string formatoTextoFacturaLinea
            , List<CategoriaProducto> allCategorias, bool tipoDocumentoCalculaImpuestos, string codigoEscaneado
            , QueryHelper qHelper = null
            , Dictionary<Tuple<long, long?>, Imagen> imagenData = null, decimal descuento = 0) {

            // Builds the invoice line through FacturacionCommonMgr but never calls SaveChanges, so
            // nothing is persisted here. imagenData and descuento (default 0) are forwarded to the
            // manager.
            var context = GetContext(qHelper);
            try {
                FacturacionCommonMgr manager = new FacturacionCommonMgr(context, CallerUser, Empresa, Sucursal);
                return manager.CreateLineaFacturaRetail(sku, cantidad, cliente, moneda, listaOverride, sucursalFactura
                    , formatoTextoFacturaLinea, allCategorias, tipoDocumentoCalculaImpuestos,  codigoEscaneado, imagenData, descuento);
            } catch (Exception ex) {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally {
                DisposeIfNeeded(qHelper, context);
            }
        }
    }
}
