/*
 * Gives client code entry points for promotions: loading the promotions of a group, running
 * promotions against an invoice, compiling and saving promotion rules and groups, filtered
 * lookups, and describing the rule language to an editor. Most methods open a new context per call
 * with CreateNewContext, build a PromocionesCommonMgr (or ConfiguracionCommonMgr) from CallerUser,
 * Empresa and Sucursal, delegate to it, and let the using block dispose the context.
 * GetPromocionesEnGrupo differs: it takes its context from the caller's QueryHelper. Every catch
 * passes the error to BLExceptionHandler.HandleException and throws whatever exception that
 * returns. Rule parser errors are first wrapped as validation BusinessExceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using MileLio.Entities;
using MileLio.Commons.Exceptions;
using MileLio.Common.BL.Utils;
using MileLio.Commons.Utils;
using MileLio.Commons.Interfaces;
using Brilania.PromocionesCommons.Exceptions;
using Brilania.PromocionesCommons;
using MileLio.Common.BL.ParamObjects;

namespace MileLio.Common.BL
{
    /// <summary>
    /// Para ser utilizado por codigo "cliente" de este assembly
    /// </summary>
    public partial class CommonFacade {

        #region Promociones

        /// <summary>
        /// Returns the PromocionEnGrupo rows that link the given promotions to one group, with
        /// their promotion and the three "deshabilita" collections loaded. A null group or a null
        /// or empty promotion list yields a new empty list, never null.
        /// </summary>
        public List<PromocionEnGrupo> GetPromocionesEnGrupo(
            EntityID<PromocionesGrupo> promoGrupo,
            List<EntityID<Promocion>> promociones,
            QueryHelper qHelper)
        {
            // Declared outside the try so the IDs are held as plain longs. Contains over a local
            // list of primitives can be turned into a SQL IN list inside the query, while the
            // EntityID wrappers could not be used there.
            List<long> listPromociones = null;
            // The context comes from GetContext with the caller's qHelper instead of a fresh one.
            // The finally block hands both to DisposeIfNeeded, so whether this context is disposed
            // depends on that helper and may leave it open for the caller.
            MileLioEntities ctx = GetContext(qHelper, null, null);
            try
            {

                // This guard runs after the context is obtained, so the finally block still passes
                // it to DisposeIfNeeded on this early return.
                if (promoGrupo == null || promociones == null || !promociones.Any()) {
                    return new List<PromocionEnGrupo>();
                }
                
                listPromociones = promociones.Select(x => x.ID).ToList();
       
                // The Includes eager-load the navigations, so callers can read them without
                // another round trip even if the context is disposed in the finally block. Both
                // conditions must hold: with IDs 5 and 9 and group 3, only rows for promotion 5 or
                // 9 in group 3 come back. A promotion with no row in that group is absent from the
                // result, and a duplicated input ID does not duplicate rows.
                return ctx.EmptyPromocionEnGrupoSet.Include(x => x.Promocion).Include(x => x.PlanesPagosDeshabilita)
                    .Include(x => x.PromocionesDeshabilita).Include(x=> x.PromocionesFinancieraDeshabilita)
                    .Where(x =>
                        listPromociones.Contains(x.IDPromocion) && x.IDPromocionesGrupo == promoGrupo.ID
                    ).ToList();

              
            }
            catch (Exception ex)
            {
                // HandleException builds the exception to throw, so the caller gets its result,
                // not necessarily ex itself.
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                // Runs on the early return, the normal return and the rethrow alike.
                DisposeIfNeeded(qHelper, ctx);
            }            
        }

        /// <summary>
        /// Ejecuta las promociones
        /// </summary>
        /// <param name="factura">Factura sobre la que se desea trabajar.</param>
        /// <param name="promociones">Promociones que se deben probar.</param>        
        /// <returns>El resultado de ejecutar las promociones sobre la factura.</returns>
        public EjecucionPromosResult EjecutarPromociones(Factura factura, List<PromocionEnGrupo> promociones , List<VariableNegocio> variablesNegocio)
        {
            // Runs the given promotions against the invoice with the business variables, all
            // inside a context that lives only for this call.
            try
            {
                // The result is returned from inside the using, so the context is disposed only
                // after the manager has finished. No SaveChanges is called here, so this method
                // does not persist anything the manager tracks on ctx.
                using (var ctx = CreateNewContext())
                {
                    
                    // The manager carries the caller's user, company and branch, so promotion
                    // execution runs under the facade's current identity.
                    PromocionesCommonMgr pMgr = new PromocionesCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    
                    return pMgr.EjecutarPromociones(factura,promociones,variablesNegocio);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Guarda una Promocion, realizando las validaciones para que sea valida la promocion para ser usada.
        /// </summary>
        /// <param name="e">Promocion a guardar.</param>
        public void SaveReglaPromocion(Promocion e)
        {
            
            // Compiles the rule first and persists only if compilation succeeds. A rule that fails
            // to parse leaves the database untouched.
            try
            {
                using (var ctx = CreateNewContext())
                {
                    try
                    {
                        // Passing true asks the manager to check valid functions as well.
                        // CompilarPromocion below lets the caller turn that check off.
                        PromocionesCommonMgr cmgr = new PromocionesCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                        
                        cmgr.CompilarPromocion(e, true);                            
                     
                    }
                    catch (RulesParserMainException ex)
                    {
                        // Turns a parser error into a VALIDATION BusinessException carrying the
                        // parser message. The outer catch then passes it, with e, through
                        // HandleException.
                        throw new BusinessException(ex.Message, ex, Commons.Exceptions.ExceptionType.VALIDATION);
                    }
                    
                    // Copies the company key from the navigation only when the key is still 0 and
                    // a company object exists. This must happen before the next line clears the
                    // navigation, or the ID would be lost.
                    if (e.IDEmpresa == 0 && e.Empresa != null)
                        e.IDEmpresa = e.Empresa.ID;

                    // Clearing the navigation keeps the Empresa object out of the graph given to
                    // ApplyChanges, so only the key links the promotion to its company. The
                    // caller's e is changed in place and keeps Empresa as null afterwards.
                    e.Empresa = null;
                    
                    // ApplyChanges records e's tracked changes in the context, and SaveChanges
                    // writes them. AcceptChanges then resets e's change tracking, so saving e
                    // again does not repeat the same changes. If SaveChanges throws, AcceptChanges
                    // is skipped and e keeps its pending changes.
                    ctx.ApplyChanges<Promocion>(e);
                    ctx.SaveChanges();
                    e.AcceptChanges();
                    
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex, e);
            }
        }
        /// <summary>
        /// Compila Promocion
        /// </summary>
        /// <param name="e">Promocion a compilar.</param>
        public void CompilarPromocion(Promocion e, bool chequearFuncionesValidas)
        {
            // Compiles a promotion without saving it. The caller chooses whether valid functions
            // are checked, and the context exists only for the manager's use during compilation.
            try
            {
                using (var ctx = CreateNewContext())
                {
                    try
                    {
                        PromocionesCommonMgr cmgr = new PromocionesCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                        cmgr.CompilarPromocion(e, chequearFuncionesValidas);
                    }
                    catch (RulesParserMainException ex)
                    {
                        // Same conversion as in SaveReglaPromocion: a parser failure reaches the
                        // caller as a validation BusinessException, after HandleException.
                        throw new BusinessException(ex.Message, ex, Commons.Exceptions.ExceptionType.VALIDATION);
                    }
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex, e);
            }
        }

        /// <summary>
        /// Guarda una Promocion y + promociones, realizando las validaciones para que sea valida la promocion para ser usada.
        /// </summary>
        /// <param name="e">Promocion a guardar.</param>
        public void SaveGrupoPromociones(PromocionesGrupo e)
        {
            
            // Saves a promotion group. The manager applies the group's changes to ctx, and this
            // method commits them with one SaveChanges.
            try
            {
                using (var ctx = CreateNewContext())
                {
                    PromocionesCommonMgr cmgr = new PromocionesCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    // The manager only stages work on ctx. The SaveChanges on the next line is
                    // what writes it, so both steps are needed and in this order.
                    cmgr.SaveGrupoPromociones(e);
                    ctx.SaveChanges();
                    // AcceptChanges runs only after a successful SaveChanges, so a failed save
                    // leaves the group's pending changes on e for another attempt.
                    e.AcceptChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex, e);
            }
        }

        /// <summary>
        /// Looks up promotions by name and type through the manager. The manager returns a List, so
        /// the data is already loaded before the using disposes the context.
        /// </summary>
        public List<PromocionSelectionData> GetPromocionesByFilters(String nombre, TipoPromocionComision tipo)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    PromocionesCommonMgr pMgr = new PromocionesCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    return pMgr.GetPromocionesByFilters(nombre, tipo);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Variable lookup goes through ConfiguracionCommonMgr, not the promotions manager, but
        /// follows the same per-call context pattern and error handling.
        /// </summary>
        public List<VariableNegocioSelectionData> GetVariablesNegocioByFilters(String nombre)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    ConfiguracionCommonMgr cMgr = new ConfiguracionCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    return cMgr.GetVariablesNegocioByFilters(nombre);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// retorna la descripcion de las operaciones que admiten las promociones
        /// </summary>
        /// <returns></returns>
        public String[] GetPromocionesOperacionesValidas()
        {            
            // Reads from the parser field with no context and no try/catch, so any exception here
            // reaches the caller without going through BLExceptionHandler.
            return parser.GetOperacionesValidas();
        }


        /// <summary>
        /// retorna la descripcion de las propiedades de factura que pueden ser utilizadas en una promoción
        /// </summary>
        /// <returns></returns>
        public ReglaPropiedad GetPromocionesPorpiedadesFactura()
        {
            // Builds a new tree on every call, so a caller can change it without affecting others.
            // Each node's first argument is the expression a rule writes, and the second is the
            // text shown to the user. Each child's path extends its parent's with a dot, as in
            // Factura.Cliente.Direccion.Ciudad under Cliente and Direccion. Function entries use
            // <Sistema>, <Propiedad> placeholders and [ ] arguments, with sample rules in their
            // descriptions, such as SumaLineas compared with 990. Leaf entries pass true as the
            // third argument, and most grouping entries pass false.
            return new ReglaPropiedad("Factura", "Factura", false) {
                Hijos = new List<ReglaPropiedad>() { 
                    
                    new ReglaPropiedad("Factura.ValorPropiedadExterna(<Sistema>,<Propiedad>)","Tarjetas externas de descuento", false){ Hijos = new List<ReglaPropiedad>(){
                    (new ReglaPropiedad ("Factura.ValorPropiedadExterna(<Sistema>,<Propiedad>).Autorizado","Autorizado", true)),
                    (new ReglaPropiedad ("Factura.ValorPropiedadExterna(<Sistema>,<Propiedad>).Resultado","Resultado", true)) }},
                    
                    new ReglaPropiedad("Factura.SumaLineas( [ <Propiedad_Suma> ] , [ <Condicion_Suma> ] )","Suma de una propiedad de todas las lineas de la factura que cumplen la condición. EJ: Factura.SumaLineas([Linea.TotalLinea] ,[ Linea.Linea_Valor  = \"Hombre\" ])  >= 990", true),
                    new ReglaPropiedad("Factura.ExisteArticulo( [ <Condicion> ] )","Retorna VERDADERO si existe una línea que cumpla la condición en la factura. EJ: Factura.ExisteArticulo( [ Linea.Linea_Valor  = \"Hombre\" ])  = TRUE", true),
                    new ReglaPropiedad("Factura.CantLineas","Cantidad de Líneas", true),                    
                    new ReglaPropiedad("Factura.CodigoDescuento","Código de Descuento", true),
                    new ReglaPropiedad("Factura.CantArticulos","Total de Artículos", true),
                    new ReglaPropiedad("Factura.SumaPreciosLineasConDtoIvaInc","Suma de líneas con descuentos e impuestos incluidos.", true),                                                                                
                    new ReglaPropiedad("Factura.SumaImporteLineasSinDtoSinIVA","Suma de líneas sin descuentos ni impuestos.", true),
                    new ReglaPropiedad("Factura.FechaDocumento","Fecha Documento", true),
                    new ReglaPropiedad("Factura.Cajero","Cajero", false){ Hijos = new List<ReglaPropiedad>(){
                        (new ReglaPropiedad ("Factura.Cajero.CodigoBarras","Código Barras", true)),
                        (new ReglaPropiedad ("Factura.Cajero.NombreUsuario","Nombre Usuario", true)),
                        (new ReglaPropiedad ("Factura.Cajero.Empleado.NumeroEmpleado","Número Empleado", true)),
                        (new ReglaPropiedad ("Factura.Cajero.Empleado.DiasParaCumpleanos","Días prox cumpleaños (si el cumpleaños ya pasó este año retorna un valor negativo)", true))              
                        }},
                    new ReglaPropiedad("Factura.Cliente","Cliente", false) { Hijos = new List<ReglaPropiedad>(){
                        (new ReglaPropiedad ("Factura.Cliente.ValorPropiedadExterna(<Sistema>,<Propiedad>)","Redes Sociales", false)
                        { Hijos = new List<ReglaPropiedad>(){
                        new ReglaPropiedad ("Factura.Cliente.ValorPropiedadExterna(<Sistema>,<Propiedad>).Resultado","Resultado.\nPropiedades: {fan_page,like_comment_ID,like_photo_id}", true),
                        new ReglaPropiedad ("Factura.Cliente.ValorPropiedadExterna(<Sistema>,<Propiedad>).Autorizado","Autorizado", true) }}),
                        new ReglaPropiedad ("Factura.Cliente.ConectadoSistema(<sistema>)","Existe Conexión con Sistema Externo (SI/NO)", true),
                        new ReglaPropiedad ("Factura.Cliente.CategoriaClienteReal","Clasificación de Clientes", false) 
                        {Hijos = new List<ReglaPropiedad>(){
                        (new ReglaPropiedad ("Factura.Cliente.CategoriaClienteReal.Nombre","Nombre", true)),
                        (new ReglaPropiedad ("Factura.Cliente.CategoriaClienteReal.Descuento","Descuento", true))    
                        }},
                         new ReglaPropiedad ("Factura.Cliente.Direccion","Dirección", false){ 
                            Hijos = new List<ReglaPropiedad>(){
                            (new ReglaPropiedad ("Factura.Cliente.Direccion.Calle","Calle", true)),
                            (new ReglaPropiedad ("Factura.Cliente.Direccion.Numero","Número", true)),                            
                            (new ReglaPropiedad ("Factura.Cliente.Direccion.CodigoPostal","Código Postal", true)),
                            (new ReglaPropiedad ("Factura.Cliente.Direccion.Ciudad","Ciudad", true)),
                            (new ReglaPropiedad ("Factura.Cliente.Direccion.Localidad","Localidad", true)),
			                (new ReglaPropiedad ("Factura.Cliente.Direccion.Estado","Estado", true)),
			                (new ReglaPropiedad ("Factura.Cliente.Direccion.Pais","País", true))}},
                        (new ReglaPropiedad ("Factura.Cliente.EstadoCivil","Estado Civil", true)),
                        (new ReglaPropiedad ("Factura.Cliente.FechaNacimiento","Fecha Nacimiento", true)),
                        (new ReglaPropiedad ("Factura.Cliente.DiasParaCumpleanos","Días prox cumpleaños (si el cumpleaños ya pasó este año retorna un valor negativo)", true)),
                        (new ReglaPropiedad ("Factura.Cliente.Nombre","Nombre", true)),
                        (new ReglaPropiedad ("Factura.Cliente.Apellido","Apellido", true)),
                        (new ReglaPropiedad ("Factura.Cliente.Sexo","Sexo", true)),
                        (new ReglaPropiedad ("Factura.Cliente.TipoDocIdentidad","TipoDocIdentidad", false) 
                        {Hijos = new List<ReglaPropiedad>() { 
                            new ReglaPropiedad("Factura.Cliente.TipoDocIdentidad.Nombre","Nombre", true) }})
                      }},

                    new ReglaPropiedad("Factura.Descuento","Descuento", true),
                    
                    new ReglaPropiedad("Factura.Direccion","Dirección", false) { 
                        Hijos = new List<ReglaPropiedad>(){
                        (new ReglaPropiedad ("Factura.Direccion.Calle","Calle", true)),
                        (new ReglaPropiedad ("Factura.Direccion.Numero","Número", true)),
                        (new ReglaPropiedad ("Factura.Direccion.CodigoPostal","Código Postal", true)),
                        (new ReglaPropiedad ("Factura.Direccion.Ciudad","Ciudad", true)),
                        (new ReglaPropiedad ("Factura.Direccion.Localidad","Localidad", true)),
			            (new ReglaPropiedad ("Factura.Direccion.Estado","Estado", true)),
			            (new ReglaPropiedad ("Factura.Direccion.Pais","País", true))}},

                    new ReglaPropiedad("Factura.ListaPrecio","Lista de Precio", false){Hijos = new List<ReglaPropiedad>(){
                    (new ReglaPropiedad ("Factura.ListaPrecio.Moneda","Moneda", false ){ Hijos = new List<ReglaPropiedad>(){
                        (new ReglaPropiedad ("Factura.ListaPrecio.Moneda.Codigo","Código", true)),
                        (new ReglaPropiedad ("Factura.ListaPrecio.Moneda.Nombre","Nombre", true)),
                        (new ReglaPropiedad ("Factura.ListaPrecio.Moneda.Simbolo","Símbolo", true))}}),
                        (new ReglaPropiedad ("Factura.ListaPrecio.Nombre","Nombre", true))}},

                    new ReglaPropiedad("Factura.Mensaje","Mensaje", true),
                    new ReglaPropiedad("Factura.Moneda","Moneda", false){ Hijos = new List<ReglaPropiedad>(){
                        (new ReglaPropiedad ("Factura.Moneda.Codigo","Código", true)),
                        (new ReglaPropiedad ("Factura.Moneda.Nombre","Nombre", true)),
                        (new ReglaPropiedad ("Factura.Moneda.Simbolo","Símbolo", true))}},
                    
                    new ReglaPropiedad("Factura.POS","Pos", false){ Hijos = new List<ReglaPropiedad>(){
                        (new ReglaPropiedad ("Factura.POS.Descripcion","    Descripción", true)),
                        (new ReglaPropiedad ("Factura.POS.EsFijo","    Es Fijo", true)),
                        (new ReglaPropiedad ("Factura.POS.Numero","    Número", true)),
                        (new ReglaPropiedad ("Factura.POS.PuedeCerrarVta","    Puede Cerrar Venta", true))}},
                    new ReglaPropiedad("Factura.Recargo","Recargo IVA Incluido", true),
                    new ReglaPropiedad("Factura.Redondeo","Redondeo", true),
                    new ReglaPropiedad("Factura.SerieInterna","Serie Interna", true),
                    new ReglaPropiedad("Factura.SerieYNroInterno","Serie - Número Interno", true),
                    new ReglaPropiedad("Factura.TotalNeto","Total Neto", true),
                    
                    new ReglaPropiedad("Factura.TotalFinalIVAIncl","Total Final IVA Inc", true),
                    new ReglaPropiedad("Factura.TotalImpuestos","Total Impuestos (IVA)", true),
                    new ReglaPropiedad("Factura.ValorCotizacion","Cotización", true),
                    new ReglaPropiedad("Factura.ValorCotizacion","Cotización", true),
                   
                    new ReglaPropiedad("Factura.Monto","SubTotal", true),
                    new ReglaPropiedad("Factura.NumeroInterno","Número Interno", true),
                    new ReglaPropiedad("Factura.NumRegImpositivo","R.U.T.", true),
                    new ReglaPropiedad("Factura.Observaciones","Observaciones", true),
                    new ReglaPropiedad("Factura.Sucursal","Sucursal", false){ Hijos = new List<ReglaPropiedad>(){
                        (new ReglaPropiedad ("Factura.Sucursal.Codigo","Código", true)),
                        new ReglaPropiedad ("Factura.Sucursal.Direccion","Dirección", false){ Hijos = new List<ReglaPropiedad>(){
                            (new ReglaPropiedad ("Factura.Sucursal.Direccion.Calle","Calle", true)),
                            (new ReglaPropiedad ("Factura.Sucursal.Direccion.Numero","Número", true)),
                            (new ReglaPropiedad ("Factura.Sucursal.Direccion.CodigoPostal","Código Postal", true)),
                            (new ReglaPropiedad ("Factura.Sucursal.Direccion.Ciudad","Ciudad", true)),
                            (new ReglaPropiedad ("Factura.Sucursal.Direccion.Localidad","Localidad", true)),
			                (new ReglaPropiedad ("Factura.Sucursal.Direccion.Estado","Estado", true)),
			                (new ReglaPropiedad ("Factura.Sucursal.Direccion.Pais","País", true))}},
                        (new ReglaPropiedad ("Factura.Sucursal.EsShopping","Es Shopping", true)),
			            (new ReglaPropiedad ("Factura.Sucursal.Nombre","Nombre", true)),                        
                        (new ReglaPropiedad ("Factura.Sucursal.Telefono1","Teléfono 1", true)),
                        (new ReglaPropiedad ("Factura.Sucursal.Telefono2","Teléfono 2", true))}},

                    new ReglaPropiedad("Factura.TipoDocumento","Tipo de Documento", false){ Hijos = new List<ReglaPropiedad>(){
                        (new ReglaPropiedad ("Factura.TipoDocumento.AdmiteCancelacion","Admite Cancelación", true)),
                        (new ReglaPropiedad ("Factura.TipoDocumento.CalculaImpuestos","Calcula Impuestos", true)),
                        (new ReglaPropiedad ("Factura.TipoDocumento.Codigo","Código", true)),
                        (new ReglaPropiedad ("Factura.TipoDocumento.EsContado","Es Contado", true)),
                        (new ReglaPropiedad ("Factura.TipoDocumento.EsDevolucion","Es Devolución", true)),
                        (new ReglaPropiedad ("Factura.TipoDocumento.Fiscal","Fiscal", true)),
                        (new ReglaPropiedad ("Factura.TipoDocumento.GeneraAsiento","Genera Asiento", true)),
                        (new ReglaPropiedad ("Factura.TipoDocumento.Manual","Manual", true)),
                        (new ReglaPropiedad ("Factura.TipoDocumento.MueveStock","Mueve Stock", true)),
                        (new ReglaPropiedad ("Factura.TipoDocumento.Nombre","Nombre", true))}},
                    new ReglaPropiedad("Factura.Vendedor","Vendedor", false){ Hijos = new List<ReglaPropiedad>(){
                        (new ReglaPropiedad ("Factura.Vendedor.CodigoBarras","Código Barras", true)),
                        (new ReglaPropiedad ("Factura.Vendedor.NombreUsuario","Nombre Usuario", true)),
                        (new ReglaPropiedad ("Factura.Vendedor.Empleado","Empleado", true){ Hijos = new List<ReglaPropiedad>(){
                            (new ReglaPropiedad ("Factura.Vendedor.Empleado.NumeroEmpleado","Número Empleado", true))}})}},
                    new ReglaPropiedad("Factura.FidelizacionCliente","Tarjeta de Fidelización", false){ Hijos = new List<ReglaPropiedad>(){
                        (new ReglaPropiedad ("Factura.FidelizacionCliente.Numero","Número de Tarjeta", true)),
                        (new ReglaPropiedad ("Factura.FidelizacionCliente.DiasRestanteVencimiento","Días para el vencimiento de puntos", true)),
                        (new ReglaPropiedad ("Factura.FidelizacionCliente.Puntos","Puntos disponibles", true)),
                        (new ReglaPropiedad ("Factura.FidelizacionCliente.TarjetaFidelizacion.Nombre","Nombre de la Tarjeta", true))}}
                        
                    
                }
            };
            
        }
                 

        #endregion

       
    }
}
