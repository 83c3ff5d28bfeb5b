/*
 * Exposes business operations for addresses, issued cheques, cash movement types, discount
 * coupons, seasons, stock, purchase invoices, vouchers, delivery notes, employees and cash counts.
 * Read methods take a context from GetContext(qHelper), hand it to a manager and release it in a
 * finally block through DisposeIfNeeded, so the caller's QueryHelper decides that context's
 * lifetime. Write methods open their own context with CreateNewContext in a using block, let a
 * manager stage the work and then call SaveChanges once, so the manager's changes are committed
 * together. Every manager is built from the facade's shared CallerUser, Empresa and Sucursal. Most
 * errors pass through BLExceptionHandler.HandleException and are rethrown; geocoding rethrows the
 * raw exception and GetLastNumberEmp returns 0 instead. A few methods work without a manager: raw
 * SQL for client-to-employee conversion and product export, a direct delete for cheques, and an
 * HTTP call to the Google geocoding service.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Common.Utils;
using MileLio.Common.BL.Utils;
using MileLio.Entities;
using MileLio.Entities.Utils;
using static MileLio.Common.Utils.MailUtils;

namespace MileLio.Common.BL
{
    public partial class CommonFacade
    {
        #region direccion
        /// <summary>
        /// Returns the distinct, sorted, non-blank city names stored on addresses. Distinct and
        /// OrderBy run in the database query; ToList then materializes the result, and the blank
        /// filter runs in memory, where the StringUtils call can be evaluated. For example, stored
        /// cities "Salto", null, " ", "Salto" and "Artigas" come back as ["Artigas", "Salto"].
        /// </summary>
        public List<string> GetAllDireccionesCiudades(QueryHelper qHelper = null)
        {
            // The context may be shared through qHelper, so it is not wrapped in using; the
            // finally block gives both to DisposeIfNeeded, on success and on error alike.
            MileLioEntities entities = GetContext(qHelper);
            try
            {
                return entities.EmptyDireccionSet
                    .Select(x => x.Ciudad)
                    .Distinct()
                    .OrderBy(x => x)
                    .ToList()
                    .Where(x => !StringUtils.IsNullOrWhiteSpace(x)).ToList();
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
            finally
            {
                DisposeIfNeeded(qHelper, entities);
            }
        }

        /// <summary>
        /// Same query shape as the city list, applied to the Localidad column: distinct and ordered
        /// in the database, then null and whitespace values dropped in memory.
        /// </summary>
        public List<string> GetAllDireccionesLocalidades(QueryHelper qHelper = null)
        {
            MileLioEntities entities = GetContext(qHelper);
            try
            {
                return entities.EmptyDireccionSet
                    .Select(x => x.Localidad)
                    .Distinct()
                    .OrderBy(x => x)
                    .ToList()
                    .Where(x => !StringUtils.IsNullOrWhiteSpace(x)).ToList();
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
            finally
            {
                DisposeIfNeeded(qHelper, entities);
            }
        }

        /// <summary>
        /// Same query shape as the city list, applied to the Pais column: distinct and ordered in
        /// the database, then null and whitespace values dropped in memory.
        /// </summary>
        public List<string> GetAllDireccionesPaises(QueryHelper qHelper = null)
        {
            MileLioEntities entities = GetContext(qHelper);
            try
            {
                return entities.EmptyDireccionSet
                    .Select(x => x.Pais)
                    .Distinct()
                    .OrderBy(x => x)
                    .ToList()
                    .Where(x => !StringUtils.IsNullOrWhiteSpace(x)).ToList();
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
            finally
            {
                DisposeIfNeeded(qHelper, entities);
            }
        }
        #endregion

        #region TablasCategorias

        /// <summary>
        /// Runs the configuration manager's table creation on a fresh context. Unlike the other
        /// write methods, no SaveChanges follows the manager call, so anything persisted here
        /// depends on the manager itself.
        /// </summary>
        public void CreateCategoriasTables()
        {
            try
            {
                using (MileLioEntities entities = CreateNewContext())
                {
                    ConfiguracionCommonMgr mgr = new ConfiguracionCommonMgr(entities, CallerUser, Empresa, Sucursal);
                    mgr.CreateCategoriasTables();
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }


        #endregion TablasCategorias

        #region ChequesEmitidos
        /// <summary>
        /// Stages all the cheques in the list through the purchases manager, then commits them with
        /// a single SaveChanges. If the manager throws, SaveChanges is never reached and the
        /// disposed context discards everything staged.
        /// </summary>
        public void SaveChequesEmitidos(List<ChequeEmitidoSelectionData> list)
        {
            try
            {
                using (MileLioEntities entities = CreateNewContext())
                {
                    ComprasCommonMgr mgr = new ComprasCommonMgr(entities, CallerUser, Empresa, Sucursal);

                    mgr.SaveChequesEmitidos(list);

                    entities.SaveChanges();
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }

        /// <summary>
        /// Forwards every filter unchanged and in the same order to the purchases manager. Optional
        /// filters left null are passed through as null, and the manager decides how to read them;
        /// the context's lifetime follows qHelper.
        /// </summary>
        public List<ChequeEmitidoSelectionData> GetChequesEmitidosByFilter(string NroSerie, long? numeroChequeDesde, long? numeroChequeHasta, EntityID<Moneda> idMoneda,
            EntityID<Proveedor> idProveedor = null, EntityID<Banco> idBanco = null, DateTime? desde = null, DateTime? hasta = null, string PagueseA = null, decimal? importeDesde = null, decimal? importeHasta = null,
            EstadoChequeEmitido? estado = null, QueryHelper qHelper = null)
        {
            MileLioEntities entities = GetContext(qHelper);
            try
            {
                return new ComprasCommonMgr(entities, CallerUser, Empresa, Sucursal).GetChequesEmitidosByFilter(NroSerie, numeroChequeDesde, numeroChequeHasta, idMoneda, idProveedor, idBanco,
                    desde, hasta, PagueseA, importeDesde, importeHasta, estado);
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
            finally
            {
                DisposeIfNeeded(qHelper, entities);
            }
        }
        /// <summary>
        /// Sets or clears (when fechaImpresion is null) the print date on the given cheques through
        /// the manager, then commits once.
        /// </summary>
        public void SetFechaImpresionCheques(List<long> chequesIDs, DateTime? fechaImpresion)
        {
            try
            {
                using (MileLioEntities entities = CreateNewContext())
                {
                    ComprasCommonMgr mgr = new ComprasCommonMgr(entities, CallerUser, Empresa, Sucursal);

                    mgr.SetFechaImpresionCheques(chequesIDs, fechaImpresion);

                    entities.SaveChanges();
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }
        public void DeleteChequeEmitido(EntityID<ChequeEmitido> chequeID)
        {
            try
            {
                // The null check runs before any context is opened, so a missing ID fails without
                // touching the database.
                if (chequeID == null)
                {
                    throw new ArgumentNullException("chequeID");
                }

                using (MileLioEntities entities = CreateNewContext())
                {
                    // SingleOrDefault returns null when no row matches, which is turned into
                    // EntityNotFoundException below. It throws if more than one row has the same
                    // ID.
                    ChequeEmitido ge = entities.EmptyChequeEmitidoSet.SingleOrDefault(x => x.IDChequeEmitido == chequeID.ID);
                    if (ge == null)
                    {
                        throw new EntityNotFoundException(typeof(ChequeEmitido), chequeID.ID);
                    }

                    // The entity is marked for deletion on this context and removed from the
                    // database by the SaveChanges that follows.
                    entities.DeleteObject(ge);
                    entities.SaveChanges();
                }

            }
            catch (Exception e)
            {

                throw BLExceptionHandler.HandleException(e, typeof(GadgetUsuario).Name);
            }
        }

        #endregion ChequesEmitidos

        #region Caja
        /// <summary>
        /// Read-only lookup of cash movement types; includeBorrados is forwarded so the manager can
        /// include or exclude soft-deleted rows.
        /// </summary>
        public List<TipoMovimientoCaja> GetAllTipoMovimientoCaja(bool includeBorrados = false, QueryHelper qHelper = null)
        {
            MileLioEntities entities = GetContext(qHelper);
            try
            {
                return new ConfiguracionCommonMgr(entities, CallerUser, Empresa, Sucursal).GetAllTipoMovimientoCaja(includeBorrados);
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
            finally
            {
                DisposeIfNeeded(qHelper, entities);
            }
        }
        #endregion Caja

        #region Cupones
        /// <summary>
        /// Builds a discount coupon for the client and its report through the coupon manager, then
        /// saves, so the coupon is persisted before the pair is returned. The returned pair has the
        /// same shape as the inputs EnviarCuponMail takes.
        /// </summary>
        public Tuple<CuponPromo, DevExpress.XtraReports.UI.XtraReport> GenerarCuponDescuento(ClienteFinalRetail cliente)
        {
            try
            {
                using (MileLioEntities entities = CreateNewContext())
                {
                    Tuple<CuponPromo, DevExpress.XtraReports.UI.XtraReport> res = new CuponesMgr(entities, CallerUser, Empresa, Sucursal).GenerarCuponDescuentoActualizacionMail(cliente);
                    entities.SaveChanges();
                    return res;
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }

        /// <summary>
        /// Read-only: looks up the client's last coupon and its report by client ID and mail. No
        /// SaveChanges is called.
        /// </summary>
        public Tuple<CuponPromo, DevExpress.XtraReports.UI.XtraReport> GetUltimoCupon(EntityID<Cliente> IDCliente, string MailCliente)
        {
            try
            {
                using (MileLioEntities entities = CreateNewContext())
                {
                    return new CuponesMgr(entities, CallerUser, Empresa, Sucursal).GetUltimoCupon(IDCliente, MailCliente);
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }

        /// <summary>
        /// The coupon manager is built with a null context because sending the mail here does not
        /// open one. The optional asyncCompleted callback is forwarded unchanged.
        /// </summary>
        public void EnviarCuponMail(CuponPromo cupon, DevExpress.XtraReports.UI.XtraReport reporteCupon, MailConfig mailConfig, AsyncMailSendCompleted asyncCompleted = null)
        {
            try
            {
                new CuponesMgr(null, CallerUser, Empresa, Sucursal).EnviarCuponMail(cupon, reporteCupon, mailConfig, asyncCompleted);
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }
        #endregion Cupones

        /// <summary>
        /// Static, so it reads none of the facade's user, company or branch state; it opens its own
        /// context with CreateEmptyContext.
        /// </summary>
        public static bool EsSucursalDB()
        {
            try
            {
                using (MileLioEntities entities = CreateEmptyContext())
                {
                    string esSucursal = entities.GetConfigurationDBValue("ES_SUCURSAL");
                    // Only the configuration value "S", compared without case ("S" or "s"), marks
                    // the database as a branch database; a missing key (null) or any other value
                    // gives false.
                    if (esSucursal != null && StringUtils.EqualsIgnoreCase(esSucursal, "S"))
                    {
                        return true;
                    }
                    return false;
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }

        #region Temporada

        /// <summary>
        /// Read-only lookup of a season by ID through the product manager; the context's lifetime
        /// follows qHelper.
        /// </summary>
        public Temporada GetTemporadaByID(EntityID<Temporada> idTemporada, QueryHelper qHelper = null)
        {
            MileLioEntities entities = GetContext(qHelper);
            try
            {
                return new ProductoCommonMgr(entities, CallerUser, Empresa, Sucursal).GetTemporadaByID(idTemporada);
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
            finally
            {
                DisposeIfNeeded(qHelper, entities);
            }
        }

        #endregion Temporada

        /// <summary>
        /// Returns inventory rows for a SKU, product and warehouse starting at desde. qHelper has
        /// no default here but may still be null, in which case GetContext supplies the context and
        /// DisposeIfNeeded releases it.
        /// </summary>
        public List<InventarioSKUSelectionData> GetInventarioSKU(EntityID<SKUEmpresa> idSkuEmpresa, EntityID<ProductoEmpresa> idProductoEmpresa, EntityID<Deposito> idDeposito, DateTime desde,
            QueryHelper qHelper)
        {
            MileLioEntities entities = GetContext(qHelper);
            try
            {
                StockCommonMgr mgr = new StockCommonMgr(entities, CallerUser, Empresa, Sucursal);

                return mgr.GetInventarioSKU(idSkuEmpresa, idProductoEmpresa, idDeposito, desde);
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
            finally
            {
                DisposeIfNeeded(qHelper, entities);
            }
        }

        /// <summary>
        /// Runs a configured SQL query that exports product data for one delivery note and returns
        /// the result as a DataTable.
        /// </summary>
        public DataTable ExportProductosSQLDataFromRemito(long idRemito)
        {
            try
            {
                using (MileLioEntities entities = CreateEmptyContext())
                {
                    ConfiguracionCommonMgr confMgr = new ConfiguracionCommonMgr(entities, CallerUser, Empresa, Sucursal);
                    // The parameter is looked up at the narrowest level available: the branch if
                    // set, else the company, else the commercial group.
                    ParametroInst parametroQueryString = confMgr.GetValorParametro(Sucursal ?? ((ISTEntity)Empresa ?? GrupoComercial), MileLio.Commons.Properties.ParametrosCodes.PRODUCT_DATA_EXPORT_SQL_QUERY, true);
                    // A missing parameter, or one whose text is null or whitespace, is reported as
                    // a configuration BusinessException that names the parameter code.
                    if (parametroQueryString == null || StringUtils.IsNullOrWhiteSpace(parametroQueryString.GetString()))
                    {
                        throw new BusinessException(string.Format(ExceptionsMsgs.ParameterNotConfigured, MileLio.Commons.Properties.ParametrosCodes.PRODUCT_DATA_EXPORT_SQL_QUERY), ExceptionType.CONFIGURACION);
                    }
                    string query = parametroQueryString.GetString();
                    // The configured query text must use the @idRemito and @idEmpresa parameters,
                    // both bound as Int64. Empresa.ID is read here, so a company must be set even
                    // though the parameter lookup can fall back to the commercial group.
                    return entities.ExecuteQuery(query, new StoredProcedureParameter("idRemito", idRemito, DbType.Int64), new StoredProcedureParameter("idEmpresa", Empresa.ID, DbType.Int64));
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }


        /// <summary>
        /// Works out the next electronic invoice (CFE) series and number. The configured signer is
        /// asked first when it supports this; otherwise the number is derived from the last stored
        /// CFE invoice of the same kind.
        /// </summary>
        public RetornoPrintFactura GetSiguienteNumeroCFE(IFactura factura)
        {
            try
            {
                using (MileLioEntities entities = CreateNewContext())
                {
                    ConfiguracionCommonMgr confMgr = new ConfiguracionCommonMgr(entities, CallerUser, Empresa, Sucursal);

                    IFirmadorElectronico firmador = confMgr.GetFirmador();
                    // A signer that exists but reports no support for the operation falls through
                    // to the database-based calculation below, just as a missing signer does.
                    if (firmador != null && firmador.ImplementsGetSiguienteNumeroCFE())
                    {
                        return firmador.GetSiguienteNumeroCFE(factura);
                    }
                    else
                    {
                        bool esDevolucion = factura.TipoDocumentoEsDevolucion;
                        // An invoice counts as type B when its tax registration number is null or
                        // whitespace. Stored invoices are matched on null versus non-null, so a
                        // stored blank value is grouped with the non-B ones.
                        bool esB = StringUtils.IsNullOrWhiteSpace(factura.NumRegImpositivo);
                        // Picks the latest CFE invoice with the same return flag and the same B or
                        // non-B category, newest date first and highest internal number on ties.
                        // Note that series is not part of the filter.
                        Factura prevFactura = entities.EmptyFacturaSet
                            .Where(x => x.TipoDocumento.tModo == (int)ModoTipoDocumento.CFE && x.TipoDocumento.EsDevolucion == esDevolucion
                            && ((esB && x.NumRegImpositivo == null) || (!esB && x.NumRegImpositivo != null)))
                            .OrderByDescending(x => x.FechaDocumento)
                            .ThenByDescending(x => x.NumeroInterno)
                            .FirstOrDefault();
                        if (prevFactura == null)
                        {
                            return null;
                        }
                        // The series is carried over and the number is the previous internal
                        // number plus one; for example, the last invoice "A" 120 gives Serie "A",
                        // Numero "121". Null is returned above when no previous invoice exists.
                        RetornoPrintFactura retorno = new RetornoPrintFactura { Serie = prevFactura.SerieInterna, Numero = (prevFactura.NumeroInterno + 1).ToString() };
                        return retorno;
                    }
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }


        #region Geocoding

        /// <summary>
        /// Geocodes an address with the Google geocoding web service and returns (latitude,
        /// longitude).
        /// </summary>
        public Tuple<double, double> GetCoordenadasDireccion(string numeroDePuerta, string calle, string ciudad, string pais)
        {
            try
            {
                //Chequeo que esten todos los datos
                string busqueda = "?address=";
                string key = "key=YOUR_GOOGLE_MAPS_API_KEY";


                // Door number and street are both required; ciudad and pais are appended only when
                // present.
                if (!String.IsNullOrEmpty(numeroDePuerta) && !String.IsNullOrEmpty(calle))
                {
                    // Parts are joined with the URL-encoded space "%20" and otherwise inserted as
                    // given. For example, "1234", "Rivera", "Salto", "" gives
                    // "?address=1234%20Rivera%20Salto".
                    busqueda += StringUtils.FormatString("{0}%20{1}", numeroDePuerta, calle);
                }
                else
                {
                    throw new BusinessException("! Debe especificar por lo menos una calle y un numero para buscar");
                }

                if (!String.IsNullOrEmpty(ciudad))
                {
                    busqueda += StringUtils.FormatString("%20{0}", ciudad);
                }

                if (!String.IsNullOrEmpty(pais))
                {
                    busqueda += StringUtils.FormatString("%20{0}", pais);
                }


                // The address query and the key are joined with "&" to form the request URL.
                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(StringUtils.FormatString("https://maps.googleapis.com/maps/api/geocode/json{0}&{1}", busqueda, key));

                webRequest.Method = "GET";
                webRequest.UserAgent = "MileLioBrilania";
                webRequest.ContentType = "application/x-www-form-urlencoded";

                // The whole response body is read as text and parsed into nested dictionaries and
                // object arrays by JavaScriptSerializer.
                string json = new System.IO.StreamReader(webRequest.GetResponse().GetResponseStream()).ReadToEnd();
                JavaScriptSerializer ser = new JavaScriptSerializer();
                Dictionary<string, object> resp = (Dictionary<string, object>)ser.DeserializeObject(json);

                // Only the ZERO_RESULTS status is turned into a warning that asks the user to
                // place the point on the map by hand; other statuses continue to the results
                // parsing below.
                if (resp["status"].Equals("ZERO_RESULTS"))
                {
                    throw new BusinessException("!!! No se han encontrado resultados para la busqueda. Por favor indique manualmente la posicion en el mapa con doble clic.", ExceptionType.WARNING);
                }

                // Walks results[0].geometry.location, so only the first match is used when several
                // are returned.
                Dictionary<string, Object> resultados = (Dictionary<string, Object>)((Dictionary<string, Object>)((Dictionary<string, Object>)((Object[])resp["results"])[0])["geometry"])["location"];
                // InvariantCulture keeps the conversion independent of the machine's decimal
                // separator.
                double lat = Convert.ToDouble(resultados["lat"], System.Globalization.CultureInfo.InvariantCulture);
                double lng = Convert.ToDouble(resultados["lng"], System.Globalization.CultureInfo.InvariantCulture);

                return new Tuple<double, double>(lat, lng);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        #endregion
        #region Compensación Stock

        /// <summary>
        /// Hands the quantity map, the location and the notes to the stock manager, which applies
        /// the compensation. A single SaveChanges then commits every resulting change together.
        /// </summary>
        public void RealizarCompensacionStock(Dictionary<long, double> movimientosARealizar, EntityID<DepositoUbicacion> idUubicacion, string observaciones)
        {
            try
            {
                using (MileLioEntities entities = CreateNewContext())
                {
                    StockCommonMgr mgr = new StockCommonMgr(entities, CallerUser, Empresa, Sucursal);

                    mgr.RealizarCompensacionStock(movimientosARealizar, idUubicacion, observaciones);

                    entities.SaveChanges();
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }

        #endregion Compensación Stock

        #region Transferencia Entre Depositos

        /// <summary>
        /// Transfers the quantities in the map from the origin location to the destination location
        /// through the stock manager. The work is committed with one SaveChanges, so nothing is
        /// saved if the manager throws.
        /// </summary>
        public void RealizarTransferenciaEntreDepositos(Dictionary<long, double> movimientosARealizar, EntityID<DepositoUbicacion> idUbicacionOrigen, EntityID<DepositoUbicacion> idUbicacionDestino, string observaciones)
        {
            try
            {
                using (MileLioEntities entities = CreateNewContext())
                {
                    StockCommonMgr mgr = new StockCommonMgr(entities, CallerUser, Empresa, Sucursal);

                    mgr.RealizarTransferenciaEntreDepositos(movimientosARealizar, idUbicacionOrigen, idUbicacionDestino, observaciones);

                    entities.SaveChanges();
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }

        #endregion Transferencia Entre Depositos

        /// <summary>
        /// Builds a purchase invoice line through the billing manager. No SaveChanges is called, so
        /// the line is returned without being persisted here.
        /// </summary>
        public FacturaLinea CreateLineaFacturaCompra(SKUEmpresa sku, double cantidad, Proveedor proveedor, Moneda moneda, Sucursal sucursalFactura, string formatoTextoFacturaLinea,
            List<CategoriaProducto> allCategorias, bool tipoDocumentoCalculaImpuestos)
        {
            try
            {
                using (MileLioEntities entities = CreateNewContext())
                {
                    FacturacionCommonMgr factMgr = new FacturacionCommonMgr(entities, CallerUser, Empresa, Sucursal);

                    // Note the argument order: the manager takes moneda before proveedor, the
                    // reverse of this method's own parameters.
                    return factMgr.CreateLineaFacturaCompra(sku, cantidad, moneda, proveedor, sucursalFactura, formatoTextoFacturaLinea, allCategorias, tipoDocumentoCalculaImpuestos);
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }

        }

        #region Facturas Compra

        /// <summary>
        /// Fetches one purchase invoice through the general query, passing a one-element ID list
        /// with every other filter null and soloPendientes false. facturaID must not be null
        /// because its ID is read directly.
        /// </summary>
        public List<FacturaCompraSelectionData> GetFacturaCompra(EntityID<FacturaCompra> facturaID)
        {
            try
            {
                using (MileLioEntities entities = CreateNewContext())
                {
                    FacturacionCommonMgr factMgr = new FacturacionCommonMgr(entities, CallerUser, Empresa, Sucursal);
                    return factMgr.GetFacturasCompra(new List<long> { facturaID.ID }, null, null, null, null, null, null, null, null, null, false, null);
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }

        /// <summary>
        /// Forwards all filters unchanged to the billing manager on a fresh, read-only context.
        /// </summary>
        public List<FacturaCompraSelectionData> GetFacturasCompra(List<long> facturasID, EntityID<ArqueoCaja> aperturaID, TipoDocumento tipoDoc = null, Moneda moneda = null, DateTime? fechaDesde = null,
            DateTime? fechaHasta = null, string serie = null, long? numero = null, EntityID<Sucursal> sucursalRecepcion = null, EntityID<Proveedor> proveedor = null,
            bool soloPendendientesDePago = false, string numeroSerie_Lote = null)
        {
            try
            {
                using (MileLioEntities entities = CreateNewContext())
                {
                    FacturacionCommonMgr factMgr = new FacturacionCommonMgr(entities, CallerUser, Empresa, Sucursal);

                    return factMgr.GetFacturasCompra(facturasID, aperturaID, tipoDoc, moneda, fechaDesde, fechaHasta, serie, numero, sucursalRecepcion, proveedor, soloPendendientesDePago, numeroSerie_Lote);
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }


        public void EliminarFacturaCompra(EntityID<FacturaCompra> facturaCompra, bool borrarFacturaOtraCaja)
        {
            try
            {
                // Checked before any context is opened, so a null reference never reaches the
                // manager.
                if (facturaCompra == null)
                {
                    throw new ArgumentNullException("facturaCompra");
                }

                using (MileLioEntities entities = CreateNewContext())
                {
                    FacturacionCommonMgr factMgr = new FacturacionCommonMgr(entities, CallerUser, Empresa, Sucursal);
                    // borrarFacturaOtraCaja is forwarded and decides, in the manager, whether
                    // invoices belonging to another cash register may be deleted.
                    factMgr.EliminarFacturaCompra(facturaCompra, borrarFacturaOtraCaja);

                    entities.SaveChanges();
                }

            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }

        #endregion Facturas Compra

        #region Vale
        /// <summary>
        /// Creates one voucher through the billing manager and commits it. idEmpresa is passed
        /// explicitly, separate from the facade's Empresa.
        /// </summary>
        public void CrearVale(EntityID<Cliente> idCliente, EntityID<Moneda> idMoneda, decimal montoIVAInc, EntityID<TipoDocumento> idTipoDoc, string comentarios, string sucursalCodigo, string dato4, DateTime? vencimiento, long idEmpresa, string codigoGiftCard)
        {
            try
            {
                using (MileLioEntities entities = CreateNewContext())
                {
                    FacturacionCommonMgr factMgr = new FacturacionCommonMgr(entities, CallerUser, Empresa, Sucursal);
                    factMgr.CrearVale(idCliente, idMoneda, montoIVAInc, idTipoDoc, comentarios, sucursalCodigo, dato4, vencimiento, idEmpresa, codigoGiftCard);
                    entities.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public void CrearValePorCSV(List<ValeSelectionData> data, EntityID<Moneda> moneda, EntityID<TipoDocumento> tipoDocumento)
        {
            try
            {
                // A null Empresa means the session is at commercial group level, where vouchers
                // are rejected before any context is opened.
                if (Empresa == null)
                {
                    throw new BusinessException("No es posible crear Vales conectado a grupo comercial");
                }

                using (MileLioEntities entities = CreateNewContext())
                {
                    FacturacionCommonMgr factMgr = new FacturacionCommonMgr(entities, CallerUser, Empresa, Sucursal);
                    // All rows of the CSV data are staged in one manager call and committed by the
                    // single SaveChanges below.
                    factMgr.CrearValesPorCSV(data, moneda, tipoDocumento);
                    entities.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Sets or clears (null date) the print date of the given vouchers and commits once.
        /// </summary>
        public void SetFechaImpresionVales(List<long> valesIDs, DateTime? fechaImpresion)
        {
            try
            {
                using (MileLioEntities entities = CreateNewContext())
                {
                    FacturacionCommonMgr factMgr = new FacturacionCommonMgr(entities, CallerUser, Empresa, Sucursal);
                    factMgr.SetFechaImpresionVales(valesIDs, fechaImpresion);
                    entities.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        #endregion Vale

        #region Remitos

        /// <summary>
        /// Read-only: returns the IDs of delivery notes in the date range that have no signature,
        /// as reported by the billing manager.
        /// </summary>
        public List<long> GetRemitosSinFirma(DateTime fechaDesde, DateTime fechaHasta)
        {
            try
            {
                using (MileLioEntities entities = CreateNewContext())
                {
                    FacturacionCommonMgr factMgr = new FacturacionCommonMgr(entities, CallerUser, Empresa, Sucursal);
                    return factMgr.GetRemitosSinFirma(fechaDesde, fechaHasta);
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }

        #endregion Remitos

        #region Empleados

        /// <summary>
        /// Returns the highest employee number. The try sits inside the using, so the context is
        /// still disposed.
        /// </summary>
        public long GetLastNumberEmp()
        {
            using (MileLioEntities entities = CreateNewContext())
            {
                try
                {
                    return entities.EmptyEmpleadoSet.OrderByDescending(x => x.NumeroEmpleado).Select(x => x.NumeroEmpleado).First();
                }
                catch (Exception)
                {
                    // First throws when there are no employees, so an empty table yields 0. Any
                    // other failure also yields 0 instead of going through HandleException.
                    return 0;
                }
            }
        }

        /// <summary>
        /// Turns a retail client into an employee, then attaches a new user with the given name and
        /// password to that employee.
        /// </summary>
        public void ConvertirCliAEmp(ClienteFinalRetailSelectionData cli, int _nroEmp, long _tipoEmp, string _usuario, string _clave)
        {
            try
            {
                using (MileLioEntities entities = CreateNewContext())
                {
                    // One SQL batch in an explicit transaction: it deletes the client's retail row
                    // and, only if that succeeded, inserts an Empleado row with the same
                    // ID_Cliente, enabled, with zero limits and remaining amounts, and the given
                    // type. It commits only if both statements report no error and rolls back
                    // otherwise.
                    string query = "begin tran delete from Cliente_Final_Retail where ID_Cliente = @IDCli if(@@Error = 0) begin insert into Empleado (ID_Cliente, Numero_Empleado, Empleado_Habilitado, Limite_Mes_Monto, Limite_Mes_Unidades, Monto_Restante_Mes, Unidades_Restantes_Mes,ID_Tipo_Empleado) values (@IDCli,@NroEmp,1,0,0,0,0,@IDTipoEmp) if(@@ERROR = 0) begin commit end else rollback end else rollback tran";

                    EntityID<Cliente> idCli = cli.GetSelectionEntityID<Cliente>();
                    // This SQL must run before the lookup below, because the employee row read
                    // there is the one inserted by this batch.
                    entities.ExecuteQuery(query, new StoredProcedureParameter("IDCli", idCli.ID), new StoredProcedureParameter("NroEmp", _nroEmp), new StoredProcedureParameter("IDTipoEmp", _tipoEmp));

                    // Reads the employee back by the client's ID, the same ID the insert above
                    // used.
                    Empleado emp = GetEmpleadoByID(idCli.ID);

                    Usuario user = new Usuario()
                    {
                        NombreUsuario = _usuario,
                        Password = _clave
                    };

                    // The user is built here with the given name and password and then attached to
                    // the employee before saving.
                    emp.SetUsuario(user);

                    // ApplyChanges attaches the employee graph, including the new user, to this
                    // context so that the following SaveChanges persists it.
                    entities.ApplyChanges(emp);

                    entities.SaveChanges();
                }

            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }

        #endregion Empleados

        #region ArqueoCaja

        /// <summary>
        /// Records the theoretical and real amounts of one cash-count value through the billing
        /// manager and commits the change with a single SaveChanges.
        /// </summary>
        public void ActualizarValorArqueo(EntityID<ArqueoValorCaja> arqueoValorID, decimal valorTeo, decimal valorReal)
        {
            try
            {
                using (MileLioEntities entities = CreateNewContext())
                {
                    FacturacionCommonMgr factMgr = new FacturacionCommonMgr(entities, CallerUser, Empresa, Sucursal);
                    factMgr.ActualizarValorArqueo(arqueoValorID, valorTeo, valorReal);
                    entities.SaveChanges();
                }
            }
            catch (Exception e)
            {

                throw BLExceptionHandler.HandleException(e);
            }
        }

        #endregion ArqueoCaja

    }
}
