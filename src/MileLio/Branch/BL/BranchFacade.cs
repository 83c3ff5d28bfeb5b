/*
 * Builds the branch-side business facade. Each constructor resolves the caller, the branch, its
 * company and the point of sale from the database, checks that the point of sale belongs to the
 * branch, and keeps them as facade state (CallerUser, Empresa, Sucursal, Pos). The instance
 * methods read that state, so a facade can only be used once a constructor has finished without
 * throwing. Most methods open a new context for each call, hand the work to a manager class, and
 * pass any exception to BLExceptionHandler.HandleException, throwing what it returns. Static
 * helpers serve the login and startup screens before any user exists, using empty contexts built
 * from a connection string.
 */
namespace MileLio.Branch.BL
{
    using MileLio.Branch.BL.MilelioWS;
    using MileLio.Commons.Exceptions;
    using MileLio.Commons.Interfaces;
    using MileLio.Commons.Properties;
    using MileLio.Commons.Utils;
    using MileLio.Common.BL;
    using MileLio.Common.BL.ParamObjects;
    using MileLio.Common.BL.Utils;
    using MileLio.Entities;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.Linq;
    using System.Security.Cryptography;
    using System.ServiceModel;
    using System.Text;
    using System.Data.Entity;

    public partial class BranchFacade : CommonFacade
    {
        /// <summary>
        /// Reports the branch kind to the shared base class.
        /// </summary>
        public override FacadeType FacadeType
        {
            get
            {
                return FacadeType.BranchFacade;
            }
        }

        /// <summary>
        /// Logs in with a user name and password. The user is validated first, then branch, company
        /// and point of sale are loaded and cross-checked, and the sales-login rules are checked
        /// last. Any failure along the way ends up in the exception handler.
        /// </summary>
        public BranchFacade(string usuario, string password, EntityID<Sucursal> sucursalID, EntityID<POS> posID, bool log = true, string connectionString = null, bool forceMainServerConnection = false)
        {
            try
            {
                // When forceMainServerConnection is true, the given connection string is not
                // assigned here, so CreateNewContext runs with whatever ConnectionString already
                // holds.
                if (!forceMainServerConnection)
                    ConnectionString = connectionString;

                using (MileLioEntities context = CreateNewContext())
                {
                    LoginCommonMgr mgr = new LoginCommonMgr();
                    // A null result means the credentials were rejected, and it becomes the
                    // invalid-user BusinessException.
                    this.CallerUser = mgr.ValidateUser(usuario, password, context);
                    if (this.CallerUser == null)
                        throw new BusinessException(Messages.Facade_UsuarioInvalido);

                    // Both tables are loaded in full once, so the branch lookup, the company
                    // lookup and the two counts below run in memory rather than as separate
                    // queries.
                    List<Empresa> empresas = context.EmpresaSet.ToList();
                    List<Sucursal> sucursales = context.SucursalSet.ToList();

                    this.Sucursal = sucursales.Where(x => x.IDSucursal == sucursalID.ID).FirstOrDefault();
                    if (this.Sucursal == null)
                        throw new BusinessException(Messages.Facade_SucursalInvalida);

                    // This uses First, not FirstOrDefault, so a branch whose company is not among
                    // the loaded rows throws here instead of leaving Empresa null.
                    this.Empresa = empresas.Where(x => x.IDEmpresa == this.Sucursal.IDEmpresa).First();
                    // EsMultiEmpresa is true when the database holds more than one company.
                    // ConsultarSaldosDeTodaLaEmpresa is true when this branch's company has more
                    // than one branch: three branches under the company give true, a single branch
                    // gives false.
                    this.EsMultiEmpresa = empresas.Count > 1;
                    this.ConsultarSaldosDeTodaLaEmpresa = sucursales.Where(x => x.IDEmpresa == this.Sucursal.IDEmpresa).Count() > 1;
                    this.GrupoComercial = this.Empresa.GrupoComercial;

                    // The point of sale is loaded with its accumulating cash register and that
                    // register's fixed funds eagerly, so they can still be read after the context
                    // is disposed at the end of this block.
                    this.Pos = context.POSSet.Include(x => x.CajaAcumula.FondosFijos).Where(x => x.IDPOS == posID.ID).FirstOrDefault();
                    context.LoadPropertiesIfNull(this.Pos, x => x.ImagenFondo);
                    if (this.Pos == null)
                        throw new BusinessException(Messages.Facade_POSInvalido);
                    // A point of sale that belongs to another branch is rejected, with its number
                    // and the branch name in the message.
                    if (this.Pos.IDSucursal != this.Sucursal.IDSucursal)
                        throw new BusinessException(string.Format(Messages.Facade_POSFromAnotherSucursal, this.Pos.Numero, this.Sucursal.Nombre));

                    // Sales-login rules are checked only after user, branch and point of sale are
                    // all resolved, because the check needs both the user and the branch.
                    mgr.CheckSalesLogin(this.CallerUser, this.Sucursal, context);
                    context.CallerUser = this.CallerUser;

                    // When log is false, neither the login log line nor the audit entry is
                    // written.
                    if (log)
                    {
                        LogHelper.LogLogin(this.CallerUser.IDUsuario, this.CallerUser.NombreUsuario);
                        try
                        {
                            // The audit entry records the connection as DataSource and Database
                            // joined by a colon. Any exception while building or saving it is
                            // caught and dropped, so a logging failure does not stop the login.
                            string currentServerName = context.GetSqlConnection().DataSource;
                            string currentDatabase = context.GetSqlConnection().Database;

                            this.AddAuiditLog(context, "LOGIN", this.CallerUser.NombreUsuario
                            , currentServerName + ":" + currentDatabase
                            , null, null, true, null);

                            context.SaveChanges();
                        }
                        catch (Exception) { }
                    }
                }
            }
            catch (Exception e)
            {
                // Every exception from the steps above, including the BusinessExceptions thrown on
                // purpose, goes through the handler, and what the handler returns is thrown.
                throw BLExceptionHandler.HandleException(e);
            }
        }

        /// <summary>
        /// Builds the facade from known IDs without checking a password or the sales-login rules. A
        /// missing user, branch or point of sale raises EntityNotFoundException carrying the ID,
        /// instead of the message-based errors of the password constructor. EsMultiEmpresa and
        /// ConsultarSaldosDeTodaLaEmpresa are not set by this constructor.
        /// </summary>
        public BranchFacade
        (
            EntityID<Usuario> usuario,
            EntityID<Sucursal> sucursal,
            EntityID<POS> pos,
            bool log = true,
            string connectionString = null,
            bool forceMainServerConnection = false
        )
        {
            try
            {
                if (!forceMainServerConnection)
                    ConnectionString = connectionString;

                using (MileLioEntities context = CreateNewContext())
                {
                    // The user's employee and that employee's areas are loaded eagerly together
                    // with the user.
                    this.CallerUser =
                        context
                        .UsuarioSet
                            .Include(x => x.Empleado.Areas)
                        .Where(x => x.IDUsuario == usuario.ID)
                        .FirstOrDefault();
                    if (this.CallerUser == null)
                        throw new EntityNotFoundException(typeof(Usuario), usuario.ID);

                    // The branch is loaded together with its company and that company's currency.
                    this.Sucursal = context.SucursalSet.Include(x => x.Empresa.Moneda).Where(x => x.IDSucursal == sucursal.ID).FirstOrDefault();
                    if (this.Sucursal == null)
                        throw new EntityNotFoundException(typeof(Sucursal), sucursal.ID);

                    // The background image and the cash register's fixed funds are included in the
                    // same query, so both are available after the context is disposed.
                    this.Pos = context.POSSet.Include(x => x.ImagenFondo).Include(x => x.CajaAcumula.FondosFijos).Where(x => x.IDPOS == pos.ID).FirstOrDefault();
                    if (this.Pos == null)
                        throw new EntityNotFoundException(typeof(POS), pos.ID);
                    if (this.Pos.IDSucursal != this.Sucursal.IDSucursal)
                        throw new BusinessException(string.Format(Messages.Facade_POSFromAnotherSucursal, this.Pos.Numero, this.Sucursal.Nombre));

                    // Loads the branch's company together with its list of branches.
                    this.Empresa =
                        context
                        .EmpresaSet
                         .Include(x => x.Sucursales)
                         .Where(x => x.IDEmpresa == Sucursal.IDEmpresa)
                         .FirstOrDefault();

                    this.GrupoComercial = this.Empresa.GrupoComercial;

                    context.CallerUser = this.CallerUser;

                    // Logging follows the same steps as in the password constructor, including
                    // dropping any exception raised while writing the audit entry.
                    if (log)
                    {
                        LogHelper.LogLogin(this.CallerUser.IDUsuario, this.CallerUser.NombreUsuario);
                        try
                        {
                            string currentServerName = context.GetSqlConnection().DataSource;
                            string currentDatabase = context.GetSqlConnection().Database;

                            this.AddAuiditLog(context, "LOGIN", this.CallerUser.NombreUsuario
                            , currentServerName + ":" + currentDatabase
                            , null, null, true, null);

                            context.SaveChanges();
                        }
                        catch (Exception) { }
                    }
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }

        /// <summary>
        /// Returns the negation of CommonFacade.EsSucursalDB(), so it is true whenever the process
        /// is not running against a branch database.
        /// </summary>
        public static bool ConectadoAlServidor()
        {
            return !CommonFacade.EsSucursalDB();
        }

        /// <summary>
        /// Fills the login screen with lightweight branch and point-of-sale objects that carry only
        /// a name or description and an ID, read through an empty context built from
        /// connectionString. When the pair does not match, both outs are null and a
        /// BusinessException says which part is invalid.
        /// </summary>
        public static void GetSucursalAndPOSForLogin(out Sucursal sucursalSoloCargadoNombre, out POS PosSoloCargadoDescripcion, EntityID<Sucursal> idSucursal, EntityID<POS> idPOS, string connectionString)
        {
            try
            {
                using (MileLioEntities context = CommonFacade.CreateEmptyContext(connectionString))
                {
                    // A single projected query follows the point of sale to its branch and reads
                    // only four columns. A match also proves that the point of sale belongs to the
                    // requested branch.
                    var res = context.EmptyPOSSet.Where(x => x.IDPOS == idPOS.ID && x.IDSucursal == idSucursal.ID)
                        .Select(x => new
                        {
                            SucNombre = x.Sucursal.Nombre,
                            IDSucursal = x.IDSucursal,
                            posDesc = x.Descripcion,
                            IDPOS = x.IDPOS
                        })
                        .FirstOrDefault();
                    if (res != null)
                    {
                        sucursalSoloCargadoNombre = new Sucursal(res.SucNombre, res.IDSucursal);
                        PosSoloCargadoDescripcion = new POS(res.posDesc, res.IDPOS);
                    }
                    else
                    {
                        // The outs are set to null first because C# requires them to be assigned
                        // on any normal return. The queries that follow only choose the error
                        // message: a missing branch is reported before a missing point of sale.
                        sucursalSoloCargadoNombre = null;
                        PosSoloCargadoDescripcion = null;
                        Sucursal sucursal = context.EmptySucursalSet.SingleOrDefault(x => x.IDSucursal == idSucursal.ID);
                        if (sucursal == null)
                            throw new BusinessException(Messages.Facade_SucursalInvalida);

                        POS pos = context.EmptyPOSSet.SingleOrDefault(x => x.IDPOS == idPOS.ID && x.IDSucursal == idSucursal.ID);
                        if (pos == null)
                            throw new BusinessException(Messages.Facade_POSInvalido);
                        if (pos.IDSucursal != sucursal.IDSucursal)
                            throw new BusinessException(string.Format(Messages.Facade_POSDeOtraSucursal, pos.Descripcion, sucursal.Nombre));
                    }
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }

        /// <summary>
        /// Returns every branch with its company and its points of sale loaded eagerly, using an
        /// empty context built from connectionString. It has no try/catch, so exceptions reach the
        /// caller without going through BLExceptionHandler.
        /// </summary>
        public static List<Sucursal> GetSucursalesForConfiguracion(string connectionString)
        {
            return CommonFacade.CreateEmptyContext(connectionString)
                .EmptySucursalSet.Include(x => x.Empresa).Include(x => x.POSs)
                .ToList();
        }

        /// <summary>
        /// Reads the app-enabled property for this branch and point of sale. A missing or blank
        /// value allows startup; otherwise the text must parse as a boolean. "False" blocks
        /// startup, while "yes" makes bool.Parse throw a FormatException, which goes through the
        /// handler.
        /// </summary>
        public static bool CanStartUpApp(EntityID<Sucursal> sucursal, EntityID<POS> pos)
        {
            try
            {
                if (sucursal == null)
                    throw new ArgumentNullException("sucursal");

                using (MileLioEntities context = CreateEmptyContext())
                {
                    string val = context.GetPropiedadSucursal("PROPIEDAD_SUCURSAL_APP_SALES_HABILITADA", sucursal.ID, pos.ID, true);
                    if (string.IsNullOrWhiteSpace(val))
                        return true;
                    return bool.Parse(val);
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }

        /// <summary>
        /// Applies the same blank-means-true rule as CanStartUpApp to the can-update property, but
        /// reads it at branch level with null as the point of sale.
        /// </summary>
        public static bool CanDownloadUpdate(Sucursal sucursal)
        {
            try
            {
                if (sucursal == null)
                    throw new ArgumentNullException("sucursal");

                using (MileLioEntities context = CreateEmptyContext())
                {
                    string val = context.GetPropiedadSucursal("PROPIEDAD_SUCURSAL_CAN_UPDATE_SALES", sucursal.ID, null, true);
                    if (string.IsNullOrWhiteSpace(val))
                        return true;
                    return bool.Parse(val);
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }

        /// <summary>
        /// Builds an Entity Framework connection string to the central publisher database and
        /// returns null when not running on a branch database. The sync credentials come from
        /// parameters, and the publisher server and database come from configuration values in the
        /// local database.
        /// </summary>
        protected override string GetMainServerConnectionString()
        {
            try
            {
                if (!CommonFacade.EsSucursalDB())
                    return null;

                using (MileLioEntities context = CreateNewContext())
                {
                    ConfiguracionCommonMgr confMgr = new ConfiguracionCommonMgr(context, this.CallerUser, this.Empresa, this.Sucursal);
                    // Each parameter is looked up on the branch when Sucursal is set and on the
                    // company otherwise. The cast to ISTEntity lets the ?? operator combine the
                    // two types.
                    ParametroInst userpar = confMgr.GetValorParametro(this.Sucursal ?? (ISTEntity)this.Empresa, ParametrosCodes.USUARIO_SINCRONIZACION, true);
                    ParametroInst passwordpar = confMgr.GetValorParametro(this.Sucursal ?? (ISTEntity)this.Empresa, ParametrosCodes.PASSWORD_SINCRONIZACION, true);

                    // Both the user and the password must be present and non-blank. Otherwise a
                    // configuration-type BusinessException names the missing parameter.
                    if (userpar == null || userpar.GetString().IsNullOrWhiteSpace())
                        throw new BusinessException("No se definió el parámetro USUARIO_SINCRONIZACION en mileLio Manager", ExceptionType.CONFIGURACION);
                    if (passwordpar == null || passwordpar.GetString().IsNullOrWhiteSpace())
                        throw new BusinessException("No se definió el parámetro PASSWORD_SINCRONIZACION en mileLio Manager", ExceptionType.CONFIGURACION);

                    string user = userpar.GetString();
                    string password = passwordpar.GetString();

                    string publisherServer = context.GetConfigurationDBValue("PUBLISHER_SERVER_NAME");
                    // Two known server aliases are replaced with fixed host names. The first one
                    // gets an explicit port after the comma, in the form SqlClient accepts in Data
                    // Source.
                    if (publisherServer.EqualsIgnoreCaseTrimmed("SRV01"))
                        publisherServer = @"srv01.example,14331";
                    if (publisherServer.EqualsIgnoreCaseTrimmed("CLOUDSQL03"))
                        publisherServer = "CLOUDSQL03.example";
                    string publisherDB = context.GetConfigurationDBValue("PUBLISHER_DB");

                    // The database setting is validated before the server setting, so when both
                    // are blank the error names the database parameter.
                    if (publisherDB.IsNullOrWhiteSpace())
                        throw new BusinessException("Error al obtener el parámetro del Servidor Central: CONFIG_DB_PARAM_PUBLISHER_DB", ExceptionType.CONFIGURACION);
                    if (publisherServer.IsNullOrWhiteSpace())
                        throw new BusinessException("Error al obtener el parámetro del Servidor Central: CONFIG_DB_PARAM_PUBLISHER_SERVER_NAME", ExceptionType.CONFIGURACION);

                    // Wraps a SqlClient connection string in EF metadata for the EFModel
                    // resources. The false value is concatenated and renders as "False", so SQL
                    // authentication with the sync user is used, with a 15-second connection
                    // timeout and multiple active result sets enabled.
                    return "metadata=res://*/EFModel.csdl|res://*/EFModel.ssdl|res://*/EFModel.msl;provider=System.Data.SqlClient;provider connection string="
                            + "\"Data Source=" + publisherServer + ";Initial Catalog=" + publisherDB + ";Integrated Security=" + false + ";User id=" + user + ";Password=" + password + ";Connection Timeout=15;MultipleActiveResultSets=True\"";
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }

        /// <summary>
        /// Exposes the protected override publicly. Exceptions are already passed through the
        /// handler inside that method.
        /// </summary>
        public string GetMainServerConnection()
        {
            return this.GetMainServerConnectionString();
        }

        /// <summary>
        /// Reads the stored app version for this branch and point of sale. It passes false as the
        /// last argument, whereas the startup and discount reads pass true.
        /// </summary>
        public string GetVersionSistema()
        {
            try
            {
                using (MileLioEntities context = CreateNewContext())
                {
                    return context.GetPropiedadSucursal("PROPIEDAD_SUCURSAL_APP_VERSION", this.Sucursal.ID, this.Pos.ID, false);
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }

        /// <summary>
        /// Writes the version under the same key and the same branch and point-of-sale scope that
        /// GetVersionSistema reads. No SaveChanges is called here, so persistence rests with
        /// SavePropiedadSucursal.
        /// </summary>
        public void SetVersionSistema(string version)
        {
            try
            {
                using (MileLioEntities context = CreateNewContext())
                {
                    context.SavePropiedadSucursal("PROPIEDAD_SUCURSAL_APP_VERSION", version, this.Sucursal.ID, this.Pos.ID);
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }

        public double? GetDescuentoFacturaDefault()
        {
            try
            {
                using (MileLioEntities context = CreateNewContext())
                {
                    // The property key is used exactly as spelled, since it must match the stored
                    // key.
                    string val = context.GetPropiedadSucursal("PROPIEDAD_SUCURSAL_DESCUENTO_FACTURA_DEAFULT", this.Sucursal.ID, this.Pos.ID, true);
                    // A blank value returns null, meaning there is no default discount. Otherwise
                    // the text is parsed with a fixed en-US culture without user overrides, so a
                    // dot is always the decimal separator: "12.5" yields 12.5 whatever the
                    // machine's regional settings are.
                    return val.IsNullOrWhiteSpace() ? (double?)null : double.Parse(val, new CultureInfo("en-US", false));
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }

        //solicita rango y lo obtiene
        public void SolicitarRangoCAE(int tipoCFE, int cantPedir)
        {
            try
            {
                // The single request is wrapped as a (CFE type, quantity) pair in a one-element
                // list because SolicitarCAES takes a list. The company's NroRegImpositivo is
                // passed along with it.
                List<Tuple<int, int>> tiposCFtoSolicitar = new List<Tuple<int, int>>() { new Tuple<int, int>(tipoCFE, cantPedir) };
                this.GetFirmador().SolicitarCAES(tiposCFtoSolicitar, this.Empresa.NroRegImpositivo);
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }

        public DateTime GetServerTime(int timeOut)
        {
            try
            {
                // The web-service client is created from the current context, user, company and
                // branch with the given timeOut. Both the client and the context are disposed when
                // the call returns.
                using (MileLioEntities context = CreateNewContext())
                using (PointWSSoapClient client = WSManager.GetMilelioWebServiceInstance(context, this.CallerUser, this.Empresa, this.Sucursal, timeOut))
                {
                    return client.GetFechaActualServidor();
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }

        public Commons.Interfaces.IGadget GetGadget(long implGadget)
        {
            try
            {
                // The gadget is resolved with the branch gadget type and this facade's point of
                // sale, so the same implGadget can differ from what other facade kinds get.
                using (MileLioEntities context = CreateNewContext())
                {
                    GadgetCommonMgr mgr = new GadgetCommonMgr(context, this.CallerUser, this.Empresa, this.Sucursal);
                    return mgr.GetGadget(GadgetType.Branch, implGadget, this.Pos);
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }

        public List<Commons.Interfaces.IGadget> GetAllAvailableGadgets()
        {
            try
            {
                // Only gadgets available for the branch gadget type and this point of sale are
                // listed.
                using (MileLioEntities context = CreateNewContext())
                {
                    GadgetCommonMgr mgr = new GadgetCommonMgr(context, this.CallerUser, this.Empresa, this.Sucursal);
                    return mgr.GetAllAvailableGadgets(GadgetType.Branch, this.Pos);
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }

        public void SaveUserGadget(GadgetUsuario gadget)
        {
            try
            {
                // Delegates to the base implementation with the branch gadget type; this method
                // adds only the exception handling.
                base.SaveUserGadget(gadget, GadgetType.Branch);
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }

        public List<GadgetUsuario> GetUserGadgets(int pagina)
        {
            try
            {
                // pagina is passed through unchanged to the base method, with the branch gadget
                // type fixed.
                return base.GetUserGadgets(GadgetType.Branch, pagina);
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }

        public ProductoEmpresa GetProductoByCode(string code)
        {
            try
            {
                using (MileLioEntities context = CreateNewContext())
                {
                    // The product is looked up by code within the facade's company and branch
                    // through the common product manager.
                    ProductoCommonMgr mgr = new ProductoCommonMgr(context, this.CallerUser, this.Empresa, this.Sucursal);
                    return mgr.GetProductoEmpresaByCodigo(code);
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }

        public void GenerarPasajeDeCalidad(EntityID<SKUEmpresa> idSKUEmpresaOrigen, EntityID<Calidad> idCalidadDestino, int cantidadAPasar, List<long> fallas, EntityID<DepositoUbicacion> idUbicacionMovimiento)
        {
            try
            {
                using (MileLioEntities context = CreateNewContext())
                {
                    // Uses the server-side product manager, so this call needs the server business
                    // layer. SaveChanges runs once after the transfer, so everything the manager
                    // stages is committed in a single save. The last argument is passed as null.
                    Server.BL.ProductoMgr mgr = new Server.BL.ProductoMgr(context, this.CallerUser, this.Empresa, this.Sucursal);
                    mgr.GenerarPasajeDeCalidad(idSKUEmpresaOrigen, idCalidadDestino, cantidadAPasar, fallas, idUbicacionMovimiento, null);
                    context.SaveChanges();
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }

        public List<ConfiguracionMenuPOS> GetConfiguracionMenu(Commons.Utils.TipoDoc tipoDoc, bool includeTipoDocumentoImage, bool? onlyTiposDocManual, QueryHelper qHelper = null)
        {
            // The context comes from GetContext(qHelper) and is handed back with the same helper
            // to DisposeIfNeeded in the finally block. Whether it is disposed therefore depends on
            // whether a query helper was supplied.
            MileLioEntities context = GetContext(qHelper);
            try
            {
                // DocumentoMgr is built from user, branch and point of sale, not the company,
                // unlike the common managers used elsewhere.
                DocumentoMgr mgr = new DocumentoMgr(context, this.CallerUser, this.Sucursal, this.Pos);
                return mgr.GetConfiguracionMenu(tipoDoc, includeTipoDocumentoImage, onlyTiposDocManual);
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
            finally
            {
                this.DisposeIfNeeded(qHelper, context);
            }
        }

        public ConfiguracionMenuPOS GetTipoDocumentoDefaultForFacturacion()
        {
            try
            {
                using (MileLioEntities context = CreateNewContext())
                {
                    // The default document type for invoicing is resolved from this user, branch
                    // and point of sale.
                    DocumentoMgr mgr = new DocumentoMgr(context, this.CallerUser, this.Sucursal, this.Pos);
                    return mgr.GetTipoDocumentoDefaultForFacturacion();
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }

        public SerieNumero GetSiguienteNumeroPreimpreso(EntityID<TipoDocumento> idTipoDocumento)
        {
            try
            {
                using (MileLioEntities context = CreateNewContext())
                {
                    DocumentoCommonMgr mgr = new DocumentoCommonMgr(context, this.CallerUser, this.Empresa, this.Sucursal);
                    // The next preprinted number is looked up for this facade's point of sale,
                    // which is converted to an EntityID before the call.
                    return mgr.GetSiguienteNumeroPreimpreso(idTipoDocumento, IDsHelper.GetEntityID<POS>(this.Pos));
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }

    }
}
