/*
 * Business facade operations grouped by area: Facebook lookups, adding a "page_fan" external
 * property to a client, fingerprint storage and lookup, a branch setting for the purchasing
 * module, client statistics, fiscal forms, accounts to net, employee type deletion, stock packs
 * and file attachments. Most methods open a fresh context, hand the work to a manager built with
 * CallerUser, Empresa and Sucursal, commit with SaveChanges, and rethrow any exception through
 * BLExceptionHandler.HandleException. The file methods have no try/catch, so their exceptions
 * reach the caller unchanged. GetEstadisticaCliente instead takes its context from an optional
 * QueryHelper.
 */
using Facebook;
using MileLio.Common.BL.ParamObjects;
using MileLio.Common.BL.Utils;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Entities;
using System;
using System.Collections.Generic;
using System.Linq;


namespace MileLio.Common.BL
{
    public partial class CommonFacade
    {
        #region Facebook

        /// <summary>
        /// Makes two Graph requests. The first asks for the user's like of page pageID and reads
        /// created_time from the first entry. The second reads the user's name and picture URL. The
        /// result is (name, picture Uri, like date). The date is null when no like data comes back.
        /// </summary>
        public Tuple<string, Uri, DateTime?> GetFacebookUser(string userId) {
            FacebookClient client = GetFacebookClient();
            try {
                dynamic likes = client.Get(String.Format("{0}/likes/{1}?fields=created_time", userId, pageID));
                JsonArray data = likes.data;
                bool result = false;
                DateTime? createdTime = null;
                if (data == null || data.Count == 0) {
                    result = false;
                }
                else {
                    result = true;
                    dynamic created_timeDynamic = likes.data[0].created_time;
                    DateTime dateTime = DateTime.Today;
                    // A date that does not parse falls back to today, so a non-empty like list
                    // always gives a non-null Item3.
                    if (DateTime.TryParse(created_timeDynamic, out dateTime)) {
                        createdTime = dateTime;
                    }
                    else {
                        createdTime = DateTime.Today;
                    }
                }
                Console.WriteLine(result);

                // This request does not depend on the first. new Uri throws if the URL is not
                // absolute, and that exception is handled by the catch below.
                dynamic fqlResult = client.Get(userId + "?fields=picture,name");
                string imgUrl = fqlResult.picture.data.url;
                return new Tuple<string, Uri, DateTime?>(fqlResult.name, new Uri(imgUrl), createdTime);
            }
            catch (Exception ex) {
                // Graph errors and parsing errors all leave through HandleException, whose result
                // is thrown.
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Reads the count and picture from the "me" object in two separate requests. The likes
        /// field is converted with Convert.ToInt32.
        /// </summary>
        public Tuple<int, Uri> GetPageInfo(string userId) {
            FacebookClient client = GetFacebookClient();
            try {
                dynamic likes = client.Get("me?fields=likes");
                dynamic profile = client.Get("me?fields=picture");
                string pageImgUrl = profile.picture.data.url;
                int likesCount = Convert.ToInt32(likes.likes);
                return new Tuple<int, Uri>(likesCount, new Uri(pageImgUrl));
            }
            catch (Exception ex) {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        #endregion

        /// <summary>
        /// Runs only when the invoice has a client with at least one external account. It passes no
        /// list, so the accounts are read from the client itself.
        /// </summary>
        public void LoadClienteSistemasExternosProperties(Factura factura) {
            if ((factura.Cliente != null) && (factura.Cliente.CuentasSistExterno.Any())) {
                LoadClienteSistemasExternosProperties(factura.Cliente);
            }
        }

        /// <summary>
        /// Este metodo completa las propiedades externas del cliente con base en las cuentas que tenga.
        /// </summary>
        /// <param name="cliente">Cliente</param>
        /// <param name="cuentas">Cuentas del cliente</param>
        public void LoadClienteSistemasExternosProperties(Cliente cliente, List<CuentaCliente> cuentas = null) {            
            try {
                if (cuentas == null) {
                    cuentas = cliente.CuentasSistExterno.ToList();
                }

                // An empty account list leaves the client unchanged.
                if (!cuentas.Any()) { return; }

                // Only the first account is looked up, even when the client has several.
                var cuenta = cuentas[0];

                var infoFacebookUsuario = GetFacebookUser(cuenta.IdentificadorExterno);

                // The property is added only when the first Graph request returned like data.
                // Resultado is the DateTime's ToString, so its format follows the current culture.
                if ((infoFacebookUsuario != null) && (infoFacebookUsuario.Item3 != null)) {
                    var prop = new PropiedadExternaFactura {
                        IDSistema = 4L,
                        Propiedad = "page_fan",
                        Autorizado = true,
                        Resultado = infoFacebookUsuario.Item3.ToString() ?? ""
                    };
                    // This check keeps repeated calls from adding the same property twice.
                    if (!cliente.ContainsPropiedadExterna(prop)) {
                        cliente.AddPropiedadExterna(prop);
                    }
                }
            }
            catch (Exception e) {
                // Every failure becomes a BusinessException that carries only the original
                // message. This includes the exception GetFacebookUser has already passed through
                // HandleException.
                throw new BusinessException("Error de conección con Facebook: " + e.Message, ExceptionType.ERROR);
            }
        }

        #region Gestion de Claves de Firmas Electronicas

        /// <summary>
        /// The manager stores the record for the given finger index, and SaveChanges commits it in
        /// the same context.
        /// </summary>
        public void SaveFingerPrint(EntityID<Usuario> usuario, byte[] registro, int finger) {
            try {
                using (var ctx = CreateNewContext()) {
                    new SeguridadCommonMgr(ctx, CallerUser, Empresa, Sucursal).SaveFingerPrint(usuario, registro, finger);
                    _ = ctx.SaveChanges();
                }
            }
            catch (System.Exception ex) {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public void DeleteFingerPrint(EntityID<Usuario> usuario, int finger) {
            try {
                using (var ctx = CreateNewContext()) {
                    new SeguridadCommonMgr(ctx, CallerUser, Empresa, Sucursal).DeleteFingerPrint(usuario, finger);
                    _ = ctx.SaveChanges();
                }
            }
            catch (System.Exception ex) {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// The method is static, so it has no caller, company or branch. It uses
        /// CreateEmptyContext, and the context is disposed once the user is returned.
        /// </summary>
        public static Usuario GetUsuarioByMinuteae(byte[] minuteae) {
            try {
                using (var ctx = CreateEmptyContext()) {
                    return SeguridadCommonMgr.GetUsuarioByMinutiae(ctx, minuteae);
                }
            }
            catch (System.Exception ex) {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public bool GetModuloDeComprasHabilitado() {
            try {
                using (var ctx = CreateNewContext()) {
                    // The setting is looked up for the current branch and POS. Their IDs are null
                    // when those objects are null. A blank value means disabled. Otherwise
                    // bool.Parse accepts "true" or "false" in any case. Any other text throws
                    // FormatException, which goes through HandleException.
                    var valor = ctx.GetPropiedadSucursal("PROPIEDAD_SUCURSAL_MODULO_COMPRAS_HABILITADO", Sucursal?.ID, Pos?.ID, true);
                    if (StringUtils.IsNullOrWhiteSpace(valor))
                        return false;
                    return bool.Parse(valor);
                }
            }
            catch (Exception ex) {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        #endregion Gestion de Claves de Firmas Electronicas

        #region Cliente

        /// <summary>
        /// Si la estadística no está cacheada, la calcula. 
        /// Si está cacheada la devuelve.
        /// </summary>
        public EstadisticaCliente GetEstadisticaCliente(ClienteFinalRetail cliente, QueryHelper qHelper = null) {
            // The finally block hands both qHelper and ctx to DisposeIfNeeded, which decides
            // whether to dispose, on success and on failure.
            var ctx = GetContext(qHelper);
            try {
                return new ClienteCommonMgr(ctx, CallerUser, Empresa, Sucursal).GetEstadisticaCliente(cliente);
            }
            catch (System.Exception ex) {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally {
                DisposeIfNeeded(qHelper, ctx);
            }
        }
        #endregion Cliente

        #region Docuemntos

        public void CreateFormulariosFiscales(EntityID<Sucursal> sucursal, int nroFiscal) {
            try {
                using (var ctx = CreateNewContext()) {
                    // The manager is built with the facade's own Sucursal, while the branch that
                    // gets the forms is passed separately with nroFiscal.
                    new DocumentoCommonMgr(ctx, CallerUser, Empresa, Sucursal).CreateFormulariosFiscales(sucursal, nroFiscal);
                    _ = ctx.SaveChanges();
                }
            }
            catch (System.Exception ex) {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        #endregion Docuemntos

        #region Contabilidad

        public List<CuentaContableSelectionData> GetCuentasContablesANetear(long idEmpresa) {
            try {
                using (var ctx = CreateNewContext()) {
                    // Keeps only the company's accounts flagged NetearCuenta and projects Codigo
                    // and Nombre. ToList runs the query before the context is disposed.
                    return ctx.EmptyCuentaContableSet
                        .Where(X => X.IDEmpresa == idEmpresa && X.NetearCuenta == true)
                        .Select(x => new CuentaContableSelectionData { Codigo = x.Codigo, Nombre = x.Nombre })
                        .ToList();
                }
            }
            catch (System.Exception ex) {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        #endregion Contabilidad

        #region Entidades

        public void DeleteTipoEmpleado(TipoEmpleado e) {
            try {
                using (var ctx = CreateNewContext()) {
                    // Yields false when no TipoEmpleado row matches, so deletion proceeds. The
                    // BusinessException thrown here also passes through HandleException.
                    if (ctx.TipoEmpleadoSet.Where(x => x.IDTipoEmpleado == e.ID).Select(x => x.Empleados.Any()).FirstOrDefault()) {
                        throw new BusinessException(String.Format(ExceptionsMsgs.ExistsEmpleadosClasificados, e.Nombre), ExceptionType.ERROR);
                    }
                    // RealDeleteEntity is reached only after the check above finds no employees
                    // classified under this type.
                    new GenericCommonMgr(ctx, CallerUser, Empresa, Sucursal).RealDeleteEntity(e);
                    _ = ctx.SaveChanges();
                }
            }
            catch (System.Exception ex) {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        #endregion Entidades

        #region Stock
        public void Abrir_CrearPack(EntityID<SKUEmpresa> skuEmpresa, Decimal CantidadAMover, bool abrirPack, EntityID<Deposito> deposito, String observaciones) {
            try {
                using (var ctx = CreateNewContext()) {
                    // The abrirPack flag selects opening or creating a pack for the given quantity
                    // in the deposit.
                    new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal).Abrir_CrearPack(skuEmpresa, CantidadAMover, abrirPack, deposito, observaciones);
                    _ = ctx.SaveChanges();
                }
            }
            catch (System.Exception ex) {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        #endregion Stock

        #region Files
        /// <summary>
        /// IDArchivo is read after SaveChanges, so a key assigned on save is the one returned.
        /// </summary>
        public long AddFile(Archivo file) {
            using (MileLioEntities ctx = CreateNewContext()) {
                ctx.ApplyChanges(file);
                ctx.SaveChanges();
                return file.IDArchivo;
            }
        }

        /// <summary>
        /// Loads the stored file by ID, changes only Descripcion, and saves it in a fresh context.
        /// </summary>
        public void UpdateDescription(long id, string desc) {
            using (MileLioEntities ctx = CreateNewContext()) {
                var file = ctx.EmptyArchivoSet.Where(x => x.IDArchivo == id).FirstOrDefault();
                file.Descripcion = desc;
                ctx.ApplyChanges(file);
                ctx.SaveChanges();
            }
        }

        /// <summary>
        /// Stores the link between an attachment and an entity exactly as passed in.
        /// </summary>
        public void AddFileEntityType(EntidadArchivoAdjunto fileEntity) {
            using (MileLioEntities ctx = CreateNewContext()) {
                ctx.ApplyChanges(fileEntity);
                ctx.SaveChanges();
            }
        }

        public void DeleteFile(Archivo arch) {
            using (MileLioEntities ctx = CreateNewContext()) {
                // Tracking starts before the fields change, so the delete flag and local timestamp
                // are recorded as modifications. The row is marked deleted, not removed.
                arch.StartTracking();
                arch.Borrado = true;
                arch.FechaBorrado = DateTime.Now;
                ctx.ApplyChanges(arch);
                ctx.SaveChanges();
            }
        }
        #endregion


    }
}
