/*
 * These methods extend the shared business facade with data-access services. They cover
 * attached-file lookups, SKU component checks, delivery-note line creation and repricing, sales
 * reports, promotions, receipt queries and deletion, next-number generation for customer, supplier
 * and product codes, and translation between internal and external-system codes. Most methods get
 * a context, build a *CommonMgr from it with the facade's CallerUser, Empresa and Sucursal, and
 * delegate to that manager. Contexts come either from CreateNewContext inside a using declaration
 * or from GetContext(qHelper), which is paired with DisposeIfNeeded in a finally block. Most
 * failures pass through BLExceptionHandler.HandleException, and whatever it returns is rethrown.
 * The two mapping resolvers do not touch the database: they work on a list loaded earlier, for
 * example by GetAllMapeosSistemaExterno.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Common.BL.Utils;

namespace MileLio.Common.BL
{
	public partial class CommonFacade
    {

        #region CommonFacade()

        #endregion CommonFacade()

        ////////////////////////////////////////////////////////////////////////////////////////////
        //  PUBLIC
        ////////////////////////////////////////////////////////////////////////////////////////////
        #region Public



        public string GetFileEntityTypeName(long idFileEntity)
        {
            // The context lives only for this call and is disposed when the method returns, so
            // only the projected name string leaves it.
            using var ctx = this.CreateNewContext();

            // When no row has this IDTipoEntidad, FirstOrDefault yields null and reading
            // NombreEntidad throws NullReferenceException. No try/catch here routes that exception
            // through BLExceptionHandler.
            return ctx.EmptyTipoEntidadSet.Where(x => x.IDTipoEntidad == idFileEntity).FirstOrDefault().NombreEntidad;
        }
        public Archivo GetFile(long FileID)
        {
            using var ctx = this.CreateNewContext();

            // Returns null when no Archivo has the given IDArchivo.
            return ctx.EmptyArchivoSet.Where(x => x.IDArchivo == FileID).FirstOrDefault();
        }
        //////////////////////////////////////////////////////////////////////////////////////////////
        public List<EntidadArchivoAdjunto> GetListFileEntityType(long idElement, long idEntity)
        {
            using var ctx = this.CreateNewContext();

            // idElement is matched against IDEntidad and idEntity against IDTipoEntidad, so
            // callers pass the element's key first and its entity type second.
            return ctx.EmptyEntidadArchivoAdjuntoSet.Where(a => a.IDEntidad == idElement && a.IDTipoEntidad == idEntity).ToList();
        }
        public List<Archivo> GetAllFiles()
        {
            using var ctx = this.CreateNewContext();
            // Materialises every Archivo row in one list, with no filter or paging.
            return ctx.EmptyArchivoSet.ToList();
        }
        public bool SKUEsTieneComponentes(EntityID<SKUEmpresa> skuEmpresa)
        {
            try
            {
                using var ctx = this.CreateNewContext();
                // True as soon as any SKUComponente row names this SKU as its IDCompuesto, that
                // is, when the SKU is built from other SKUs. Any() lets the query stop at the
                // first match.
                return ctx.EmptySKUComponenteSet.Where(x => x.IDCompuesto == skuEmpresa.ID).Any();
            }
            catch (Exception ex)
            {
               throw BLExceptionHandler.HandleException(ex);
            }
        }
        public List<TipoEmpleado> GetAllTipoEmpleadosHabilitadosParaControlHorario(QueryHelper qHelper = null)
        {
            // GetContext and DisposeIfNeeded both receive the same qHelper, and the finally block
            // makes the release run whether the manager returns or throws.
            var ctx = this.GetContext(qHelper);
            try
            {
                var configMgr = new ConfiguracionCommonMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal);
                return configMgr.GetAllTipoEmpleadosHabilitadosParaControlHorario();
            }
            catch (Exception ex)
            {

                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                this.DisposeIfNeeded(qHelper, ctx);
            }
        }
        public RemitoLinea CreateRemitoLinea(Sucursal sucursal,SKUEmpresa skuEmp, Remito remitoActual, double cant, List<CategoriaProducto> categoriasProducto,QueryHelper qHelper, decimal? tasa = null)
        {
            var ctx = this.GetContext(qHelper);
            try
            {
                // default(decimal) is 0. If there is no branch, or no currency can be found, this
                // zero becomes the price of the created line.
                decimal precioUnitario = default;
                
                if (sucursal != null)
                {
                    Moneda moneda =null;
                    // The branch's own company currency is preferred; the facade's Empresa
                    // currency is only the fallback. Pricing is skipped entirely when both are
                    // null.
                    if (sucursal.Empresa != null && sucursal.Empresa.Moneda!=null)
                    {
                       
                        moneda = sucursal.Empresa.Moneda;
                    }
                    else
                    {
                        System.Windows.WindowExtensions.BreakIntoDebugger();
                        moneda = Empresa.Moneda;
                    }
                    if (moneda != null)
                    {
                        // The product manager is scoped to the sucursal argument, not
                        // this.Sucursal, so the price reflects the branch the line is for.
                        var productoMgr = new ProductoCommonMgr(ctx,CallerUser, Empresa, sucursal);
                        // The price depends on the SKU, the customer of the current remito and the
                        // chosen currency. The null argument is passed through unchanged.
                        precioUnitario = productoMgr.GetPrecioSKUEmpresaForFacturacion(skuEmp.ID, remitoActual.IDCliente, moneda,null,sucursal);

                    }
                }
                // The stock manager is also built for the sucursal argument, and it shares ctx
                // with the pricing step above.
                var stockMgr = new StockCommonMgr(ctx,this.CallerUser, this.Empresa, sucursal);
                 // The same unit price fills both price arguments of the new line, and the
                 // optional tasa is forwarded as given.
                 return stockMgr.CreateRemitoLinea(IDsHelper.GetEntityID<Sucursal>(sucursal),skuEmp, remitoActual, cant, precioUnitario, precioUnitario, tasa);
  
            }
            catch (Exception ex)
            {

                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                this.DisposeIfNeeded(qHelper, ctx);
            }
        }
        public void ActualizarPreciosRemitoLinea(TrackableCollection<RemitoLinea> remitoLineas, Sucursal sucursal, QueryHelper qHelper)
        {
            // A QueryHelper is mandatory here, because the manager below takes its context
            // straight from qHelper.GetContext(). This check runs before the try, so the
            // ArgumentNullException is not passed through BLExceptionHandler.
            if (qHelper == null)
                throw new ArgumentNullException(nameof(qHelper));
            var ctx = this.GetContext(qHelper);
            try
            {
                // The manager gets qHelper.GetContext() rather than ctx, and the lines are updated
                // in place on the passed collection.
                var stockMgr = new StockCommonMgr(qHelper.GetContext(), this.CallerUser, this.Empresa, sucursal);
                stockMgr.ActualizarPreciosRemitoLinea(remitoLineas,sucursal);
            }
            catch (Exception ex)
            {

                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                this.DisposeIfNeeded(qHelper, ctx);
            }
        }


        public List<MileLio.Server.BL.Model.ReportsDTO.RptVentasPorArticulo> GetVentasPorArticulo(List<SKUEmpresaSelectionData> skusEmpresa, List<long> idsSucursales, DateTime? fechaDesde, DateTime? fechaHasta, TipoReporteVentas tipoHistoricoVentas, QueryHelper qHelper)
        {
            var ctx = this.GetContext(qHelper);
            try
            {
                // UNIDADES_RELATIVAS uses the unit-history query. Every other report type uses
                // GetVentasPorArticulo, whose last flag is true only for UNIDADES_SKU_SUCURSAL.
                // Both branches dereference qHelper directly, so a null qHelper fails inside the
                // try and goes to the exception handler.
                switch (tipoHistoricoVentas)
                {
                    case TipoReporteVentas.UNIDADES_RELATIVAS:
                        var facturacionMgr = new FacturacionCommonMgr(qHelper.GetContext(), this.CallerUser, this.Empresa, this.Sucursal);
                        return facturacionMgr.GetVentasPorArticuloHistorialEnUnidades(skusEmpresa, idsSucursales, fechaDesde, fechaHasta);

                    default:
                        facturacionMgr = new FacturacionCommonMgr(qHelper.GetContext(), this.CallerUser, this.Empresa, this.Sucursal);
                        return facturacionMgr.GetVentasPorArticulo(skusEmpresa, idsSucursales, fechaDesde, fechaHasta, tipoHistoricoVentas == TipoReporteVentas.UNIDADES_SKU_SUCURSAL);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                this.DisposeIfNeeded(qHelper, ctx);
            }
        }

        #region Promociones

        public List<String> GetNombresPromocionesFinancieras(QueryHelper qHelper)
        {
            var ctx = this.GetContext(qHelper);
            try
            {
                // Projection, ordering and Distinct are composed into one query. Nothing runs
                // until ToList, and no filter by company or branch is applied.
                var query = ctx.EmptyPromocionFinancieraSet.Select(x => x.Nombre).OrderBy(x => x);
                return query.Distinct().ToList();
            }
            catch (Exception ex)
            {
               
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                this.DisposeIfNeeded(qHelper, ctx);
            }
        }

        public bool IsReglaPromocionUtilizada(EntityID<Promocion> regla, QueryHelper qHelper)
        {
            var ctx = this.GetContext(qHelper);
            try
            {
                // Whether a promotion rule is in use is decided entirely by the promotions
                // manager, using the shared context.
                var promom = new PromocionesCommonMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal);
                return promom.IsReglaPromocionUtilizada(regla);
            }
            catch (Exception ex)
            {

                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                this.DisposeIfNeeded(qHelper, ctx);
            }
        }
        #endregion 
      
        #region Facturación Mayorista
          

        public void DeleteRecibo(EntityID<Recibo> recibo, EntityID<POS> posID)
        {
            try
            {
                using var ctx = this.CreateNewContext();

                // The manager is built with Sucursal, the facade's current branch, and receives
                // the receipt and POS ids unchanged.
                var factMgr = new FacturacionCommonMgr(ctx, this.CallerUser, this.Empresa, Sucursal);
                factMgr.DeleteRecibo(recibo, posID);
                // Changes the manager makes through ctx are written only here, before the using
                // declaration disposes the context. A failure in either step is rethrown through
                // the exception handler.
                ctx.SaveChanges();

            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

 
        public void FirmarContraRecibo(EntityID<Recibo> idrecibo)
        {
           
        }

        public List<ReciboSelectionData> GetRecibosByFilter(EntityID<Recibo> reciboID, EntityID<Cliente> idCliente = null, DateTime? desde = null, DateTime? hasta = null, EntityID<Moneda> idMoneda = null, EntityID<ArqueoCaja> idArqueo = null, bool soloConImportesPendientes = false, EntityID<Sucursal> idSucursal = null, string serieInterno = null, int? nroInterno = null,TipoConexion tipoConexion = TipoConexion.Local, EntityID<Factura> facturaPagaID = null)
        {
            try
            {
                // Servidor reads from the main server's connection string. Local passes null,
                // leaving the choice of connection to CreateNewContext.
                var connectionString =tipoConexion == TipoConexion.Servidor ? GetMainServerConnectionString():null;

                using var ctx = this.CreateNewContext(connectionString);

                var facturacionMgr = new FacturacionCommonMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal);
                // A single receipt id is wrapped in a one-element list, and a null id becomes a
                // null list. The customer fills the client slot, the supplier slot is null, and
                // the false flag, together with facturaPagaID, selects sale receipts. The purchase
                // variant below passes true instead.
                return facturacionMgr.GetRecibosByFilter(reciboID==null?null:new List<long> { reciboID.ID },this.EsMultiEmpresa,idCliente, null,desde, hasta, idMoneda,idArqueo, soloConImportesPendientes,idSucursal,serieInterno,nroInterno, false,facturaPagaID);

            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        public List<ReciboSelectionData> GetRecibosByFilter(List<long> recibosID,TipoConexion tipoConexion = TipoConexion.Local)
        {
            try
            {
                // Both guards are inside the try. A null list therefore reaches the caller through
                // BLExceptionHandler, and an empty list returns a new empty result without opening
                // a context.
                if (recibosID == null)
                    throw new ArgumentNullException(nameof(recibosID));
                if (StringUtils.IsEmpty(recibosID))
                    return new List<ReciboSelectionData> ();
                var connectionString = tipoConexion == TipoConexion.Servidor ? GetMainServerConnectionString() : null;

                using var ctx = this.CreateNewContext(connectionString);


                var facturacionMgr = new FacturacionCommonMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal);
                // This overload forwards only the ids and the multi-company setting, so no other
                // filter restricts the result.
                return facturacionMgr.GetRecibosByFilter(recibosID, this.EsMultiEmpresa);

            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        public List<ReciboSelectionData> GetRecibosCompraByFilter(EntityID<Recibo> reciboID, EntityID<Proveedor> idProveedor = null, DateTime? desde = null, DateTime? hasta = null, EntityID<Moneda> idMoneda = null, EntityID<ArqueoCaja> idArqueo = null, bool soloConImportesPendientes = false, EntityID<Sucursal> idSucursal = null, string serieInterno = null, int? nroInterno = null, TipoConexion tipoConexion = TipoConexion.Local)
        {
            try
            {
                var connectionString = tipoConexion == TipoConexion.Servidor ? GetMainServerConnectionString() : null;

                using var ctx = this.CreateNewContext(connectionString);
                var facturacionMgr = new FacturacionCommonMgr(ctx,this.CallerUser, this.Empresa, this.Sucursal);
                // Mirror of the sale-receipt filter: the client slot is null, idProveedor fills
                // the supplier slot, and the flag is true. There is no paid-invoice filter.
                return facturacionMgr.GetRecibosByFilter(reciboID == null ? null : new List<long> { reciboID.ID }, this.EsMultiEmpresa, null, idProveedor, desde, hasta, idMoneda, idArqueo, soloConImportesPendientes, idSucursal, serieInterno, nroInterno,true);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        public int GetDiasAtrasoMaximoCliente(EntityID<Cliente> idCliente)
        {
            try
            {
                using var ctx = this.CreateNewContext();
                var factMgr = new FacturacionCommonMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal);
                // The customer's maximum days overdue are computed by the invoicing manager on a
                // fresh context.
                return factMgr.GetDiasAtrasoMaximoCliente(idCliente);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public string GetNextNumeroClienteContabilidad()
        {
            try
            {
                // Numeric values are left-padded with zeros to 100 characters so that text order
                // matches numeric order. For example, "9" and "10" become "0…09" and "0…10", so
                // "10" sorts first descending, whereas plain text order would put "9" above "10".
                // Non-numeric values sort by their raw text in the same descending list, so one of
                // them can be the row returned.
                var query = @"
                select top 1 Nro_Cliente_Contabilidad
                from cliente_mayorista
                order by 
                case IsNumeric(Nro_Cliente_Contabilidad) 
                    when 1 then Replicate('0', 100 - Len(Nro_Cliente_Contabilidad)) + Nro_Cliente_Contabilidad
                    else Nro_Cliente_Contabilidad
                end desc
                ";
                var dt = this.ExecuteSelectSQL(query);
                string nextNro = null;
                if (dt.Rows != null && dt.Rows.Count > 0)
                {
                    // Indexing a DataRow never yields null for a NULL column; it yields DBNull,
                    // whose ToString() is an empty string. A NULL top value therefore reaches the
                    // parsing step as "".
                    nextNro = dt.Rows[0]["Nro_Cliente_Contabilidad"]?.ToString();
                }
                if (nextNro != null)
                {
                    long nroAux = Int64.MinValue;
                    // A value that parses as Int64 is incremented, so "41" becomes "42". At
                    // Int64.MaxValue the increment wraps to Int64.MinValue in the default
                    // unchecked context. Text that does not parse is passed to
                    // StringUtils.IncrementString instead.
                    if (Int64.TryParse(nextNro.ToString(), out nroAux))
                    {
                        nroAux++;
                        return nroAux.ToString() ?? "";
                    }
                    else
                    {
                        return StringUtils.IncrementString(nextNro);
                    }
                }
                else
                {
                    // An empty table gives "1" as the first number.
                    return "1";
                }

            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        public string GetNextNumeroProveedorContabilidad()
        {
            try
            {
                // Same ordering as the customer accounting number, applied to
                // Proveedor.Nro_Contabilidad. It carries the same ELSE branch, so non-numeric
                // values still compete for the top row.
                var query = @"
                select top 1 Nro_Contabilidad
                from Proveedor
                order by 
                case IsNumeric(Nro_Contabilidad) 
                    when 1 then Replicate('0', 100 - Len(Nro_Contabilidad)) + Nro_Contabilidad
                    else Nro_Contabilidad
                end desc
                ";
                var dt = this.ExecuteSelectSQL(query);
                string nextNro = null;
                if (dt.Rows != null && dt.Rows.Count > 0)
                {
                    nextNro = dt.Rows[0]["Nro_Contabilidad"]?.ToString();
                }
                if (nextNro != null)
                {
                    long nroAux = Int64.MinValue;
                    if (Int64.TryParse(nextNro.ToString(), out nroAux))
                    {
                        nroAux++;
                        return nroAux.ToString() ?? "";
                    }
                    else
                    {
                        return StringUtils.IncrementString(nextNro);
                    }
                }
                else
                {
                    return "1";
                }

            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        public string GetNextNumeroClienteMayorista()
        {
            try
            {
                // This CASE has no ELSE, so non-numeric codes sort as NULL. SQL Server orders
                // NULLs lowest, which puts them last under DESC, so any numeric code wins. A
                // non-numeric code is returned only when no code is numeric.
                var query = @"
                select top 1 Codigo
                from cliente_mayorista
                order by 
                case IsNumeric(Codigo) 
                    when 1 then Replicate('0', 100 - Len(Codigo)) + Codigo
                end desc
                ";
                var dt = this.ExecuteSelectSQL(query);
                string nextNro = null;
                if (dt.Rows != null && dt.Rows.Count > 0)
                {
                    nextNro = dt.Rows[0]["Codigo"]?.ToString();
                }
                if (nextNro != null)
                {
                    long nroAux = Int64.MinValue;
                    if (Int64.TryParse(nextNro.ToString(), out nroAux))
                    {
                        nroAux++;
                        return nroAux.ToString() ?? "";
                    }
                    else
                    {
                        // Unlike the accounting-number variants, a non-numeric top value is not
                        // incremented; the method returns "0".
                        return "0";
                    }
                }
                else
                {
                    return "1";
                }

            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        public string GetNextNumeroProveedor()
        {
            try
            {
                // Same numeric-only ordering and fallbacks as the customer code, applied to
                // proveedor.Codigo.
                var query = @"
                select top 1 Codigo
                from proveedor
                order by 
                case IsNumeric(Codigo) 
                    when 1 then Replicate('0', 100 - Len(Codigo)) + Codigo
                end desc
                ";
                var dt = this.ExecuteSelectSQL(query);
                string nextNro = null;
                if (dt.Rows != null && dt.Rows.Count > 0)
                {
                    nextNro = dt.Rows[0]["Codigo"]?.ToString();
                }
                if (nextNro != null)
                {
                    long nroAux = Int64.MinValue;
                    if (Int64.TryParse(nextNro.ToString(), out nroAux))
                    {
                        nroAux++;
                        return nroAux.ToString() ?? "";
                    }
                    else
                    {
                        return "0";
                    }
                }
                else
                {
                    return "1";
                }

            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        public string GetNextNumeroProducto(string prefix)
        {
            try
            {
                // A blank prefix returns "0" at once, and that value skips the zero-padding
                // applied at the end.
                if (StringUtils.IsNullOrWhiteSpace(prefix))
                    return "0";

                using var ctx = this.CreateNewContext();
                // SUBSTRING is 1-based, so prefix.Length + 1 starts right after the prefix. For
                // prefix "AB", "AB007" gives 7 and "AB12" gives 12. Only rows whose remainder
                // ISNUMERIC accepts are converted to bigint, and they are ordered descending so
                // the largest suffix comes first. Single quotes in the prefix are doubled before
                // the prefix goes into the LIKE literal.
                var query = $"select top 1 CONVERT(bigint, SUBSTRING (codigo_interno,{prefix.Length + 1},100)) NRO" +
                    $" from Producto where Codigo_Interno like '{prefix.Replace("'", "''")}%' and ISNUMERIC(SUBSTRING (codigo_interno,{prefix.Length + 1},100))=1 " +
                    $" order by 1 desc";
                var dt = this.ExecuteSelectSQL(query);
                // The NRO column holds a converted bigint, so the object is parsed again through
                // ToString before it is incremented.
                object nextNro = null;
                if (dt.Rows != null && dt.Rows.Count > 0)
                {
                    nextNro = dt.Rows[0]["NRO"];
                }
                var nro = "";
                if (nextNro != null)
                {
                    long nroAux = Int64.MinValue;
                    if (Int64.TryParse(nextNro.ToString(), out nroAux))
                    {
                        nroAux++;
                        nro = nroAux.ToString() ?? "";
                    }
                    else
                    {
                        nro = StringUtils.IncrementString(nextNro.ToString());
                    }
                }
                else
                {
                    // With no existing code under this prefix, numbering starts from "0".
                    nro = "0";
                }
                // Every non-blank-prefix result, including the "0" start, is passed through
                // StringUtils.PadLeftWithNull with width 3 and fill character '0'. The method
                // returns only the number part, without the prefix.
                nro = StringUtils.PadLeftWithNull(nro, 3, '0');
                return nro;

            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        #endregion
        #region Sistemas Externos

        public List<MapeoCodigosSistema> GetAllMapeosSistemaExterno(String nombreSistemaExterno,QueryHelper qHelper = null)
        {
            var ctx = this.GetContext(qHelper);
            try
            {
                // Both sides are upper-cased, so the system name matches regardless of case. The
                // result keeps branch-specific and general mappings together, which is the input
                // the two resolver methods below expect.
                return ctx.EmptyMapeoCodigosSistemaSet.Where(x => x.SistemaExterno.Nombre.ToUpper().Equals(nombreSistemaExterno.ToUpper())).ToList();
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                this.DisposeIfNeeded(qHelper, ctx);
            }
        }

        /// <summary>
        /// Resolves an internal code to its external code from a list the caller has already
        /// limited to one external system. It reads only this.Sucursal beyond its arguments and
        /// never queries the database.
        /// </summary>
        public String GetMapeoSistemaExterno(List<MapeoCodigosSistema> mapeosFiltradoUnSoloSistemaExterno, MapeCodigosSistemaTipoEntidad tipoEntidad, String milelioCode, bool throwExceptionOnNotFound = true)
        {

            // Candidates must match the entity type, and the internal code is compared through
            // EqualsIgnoreCaseTrimmed. An empty candidate list either throws or returns null,
            // depending on throwExceptionOnNotFound.
            var mapeos = mapeosFiltradoUnSoloSistemaExterno.Where(x=>x.Entidad == tipoEntidad && x.CodigoMileLio.EqualsIgnoreCaseTrimmed(milelioCode)).ToList();
            if (mapeos.Count == 0)
            {
                if (throwExceptionOnNotFound)
                {
                    throw new BusinessException(StringUtils.FormatString("No se encontró el mapeo de sistema para el código mileLio {0}", milelioCode), ExceptionType.ERROR_TECNICO);
                }
                else
                {
                    return null;
                }
            }
            else
            {
                // Obtengo le mapeo correcto segun la sucursal actual
                MapeoCodigosSistema map = null; 
                
                if (this.Sucursal == null)
                {
                    // Busco un mapeo donde la sucursal este en null
                    map = mapeos.Where(x => !x.IDSucursal.HasValue).FirstOrDefault();
                    if (map == null && throwExceptionOnNotFound)
                    {
                        throw new BusinessException(StringUtils.FormatString("No se encontró el mapeo de sistema para el código mileLio {0}", milelioCode), ExceptionType.ERROR_TECNICO);
                    }
                    if (map != null)
                    {
                        return map.CodigoExterno;
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    // Trato de buscar por la sucursal
                    map = mapeos.Where(x => x.IDSucursal == this.Sucursal.ID).FirstOrDefault();

                    if (map == null)
                    {
                        // Si no encontre alguno por sucursal, busco los generales
                        map = mapeos.Where(x => !x.IDSucursal.HasValue).FirstOrDefault();

                    }

                    // With the flag off, a missing mapping returns null instead of throwing the
                    // ERROR_TECNICO BusinessException.
                    if (map == null && throwExceptionOnNotFound)
                    {
                        throw new BusinessException(StringUtils.FormatString("No se encontró el mapeo de sistema para el código mileLio {0}", milelioCode), ExceptionType.ERROR_TECNICO);
                    }
                    if (map != null)
                    { 
                        return map.CodigoExterno;
                    }
                    else
                    {
                        return null;
                    }
                }
              
            }
        }

        public String GetMapeoMileLio(List<MapeoCodigosSistema> mapeosFiltradoUnSoloSistemaExterno, MapeCodigosSistemaTipoEntidad tipoEntidad, String sistemaExternoCode, bool throwExceptionOnNotFound = true)
        {
            // This is the reverse of GetMapeoSistemaExterno and follows the same branch-first,
            // general-fallback resolution, but it matches on CodigoExterno and returns
            // CodigoMileLio.
            var mapeos = mapeosFiltradoUnSoloSistemaExterno.Where(x => x.Entidad == tipoEntidad && x.CodigoExterno.EqualsIgnoreCaseTrimmed(sistemaExternoCode)).ToList();
            if (mapeos.Count == 0)
            {
                if (throwExceptionOnNotFound)
                {
                    throw new BusinessException(StringUtils.FormatString("No se encontró el mapeo de sistema para el código Externo {0}", sistemaExternoCode), ExceptionType.ERROR_TECNICO);
                }
                else
                {
                    return null;
                }
            }
            else
            {
                // Obtengo le mapeo correcto segun la sucursal actual
                MapeoCodigosSistema map = null; 
                
                // As in the forward lookup, a missing current branch leaves only the general
                // mappings to choose from.
                if (this.Sucursal == null)
                {
                    // Busco un mapeo donde la sucursal este en null
                    map = mapeos.Where(x => !x.IDSucursal.HasValue).FirstOrDefault();
                    if (map == null && throwExceptionOnNotFound)
                    {
                        throw new BusinessException(StringUtils.FormatString("No se encontró el mapeo de sistema para el código Externo {0}", sistemaExternoCode), ExceptionType.ERROR_TECNICO);
                    }
                    if (map != null)
                    {
                        return map.CodigoMileLio;
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    // Trato de buscar por la sucursal
                    map = mapeos.Where(x => x.IDSucursal == this.Sucursal.ID).FirstOrDefault();

                    if (map == null)
                    {
                        // Si no encontre alguno por sucursal, busco los generales
                        map = mapeos.Where(x => !x.IDSucursal.HasValue).FirstOrDefault();

                    }

                    if (map == null && throwExceptionOnNotFound)
                    {
                        throw new BusinessException(StringUtils.FormatString("No se encontró el mapeo de sistema para el código Externo {0}", sistemaExternoCode), ExceptionType.ERROR_TECNICO);
                    }
                    if (map != null)
                    { 
                        return map.CodigoMileLio;
                    }
                    else
                    {
                        return null;
                    }
                }
              
              
            }
        }

        /// <summary>
        /// The customer's balance is computed on a fresh context by the invoicing manager, and its
        /// pair of decimals is returned unchanged.
        /// </summary>
        public Tuple<decimal,decimal> GetSaldoClienteML(EntityID<Cliente> idCliente)
        {
            try
            {
                using var ctx = this.CreateNewContext();
                var factMgr = new FacturacionCommonMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal);
                return factMgr.GetSaldoClienteML(idCliente);
            }
            catch (Exception ex)
            {

                throw BLExceptionHandler.HandleException(ex);
            }
        }
        #endregion

        #endregion Public


    } // end CommonFacade
} // end namespace
