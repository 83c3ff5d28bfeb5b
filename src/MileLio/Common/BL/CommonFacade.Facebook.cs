/*
 * Lazily builds one Facebook Graph client and caches it in a static field, so every facade
 * instance reuses it once built. On first use it exchanges the app id and secret for an app token,
 * reads a user token and a page key from the first SistemaExterno record that passes the filter,
 * and resolves the page id through the Graph API. It then switches the client to the user token.
 * Any failure clears the cached client so the next call starts over. Errors are rethrown through
 * BLExceptionHandler, and OAuth error 803 becomes an informational BusinessException.
 */
using System;
using System.Linq;

using MileLio.Entities;
using MileLio.Common.BL.ParamObjects;
using MileLio.Commons.Utils;
using Brilania.PromocionesCommons;

namespace MileLio.Common.BL
{
    using Facebook;
    using Object = System.Object;
    using MileLio.Common.BL.Utils;
    using System.Linq.Expressions;
    using MileLio.Commons.Exceptions;
    using MileLio.Commons;
    using Brilania.PromocionesCommons.Exceptions;
    using MileLio.Commons.ClassExplorerUtils;
    using System.ComponentModel.DataAnnotations.Schema; 
    public partial class CommonFacade
    {
        #region Facebook

        /// <summary>
        /// Shared by every facade instance; null means the client is not built yet or was reset
        /// after a failure.
        /// </summary>
        private static FacebookClient facebookClientInstance;
        
        private const string appID = "YOUR_FACEBOOK_APP_ID";
        private const string appSecret = "YOUR_FACEBOOK_APP_SECRET";

        /// <summary>
        /// Filled from the Graph lookup when the client is first built.
        /// </summary>
        private static String pageID;

        private FacebookClient GetFacebookClient()
        {
            try
            {
                if (facebookClientInstance == null)
                {
                    facebookClientInstance = new FacebookClient();

                    // Exchanges the app id and secret for an app token using the
                    // client-credentials grant.
                    dynamic result = facebookClientInstance.Get("oauth/access_token", new
                    {
                        client_id = appID,
                        client_secret = appSecret,
                        grant_type = "client_credentials"
                    });

                    string token = result.access_token;

                    facebookClientInstance = new FacebookClient(token);

                    using (MileLioEntities ent = CreateNewContext())
                    {
                        SistemaExterno se = ent.SistemaExternoSet.Where(x => x.Implementacion.ToUpper().StartsWith("facebook")).FirstOrDefault();
                        if (se == null)
                            throw new BusinessException("No está configurado el acceso a Facebook", ExceptionType.ERROR);

                        // ConexionDatos holds comma-separated KEY=value entries; for each key, the
                        // first entry that starts with it, ignoring case, is used.
                        string userToken = se.ConexionDatos.Split(',').Where(x => x.ToUpper().StartsWith("USR_TK")).FirstOrDefault();
                        string pagina = se.ConexionDatos.Split(',').Where(x => x.ToUpper().StartsWith("PAGE_ID")).FirstOrDefault();
                        if (userToken == null)
                            throw new BusinessException("Conexión a facebook mal configurada. Falta el Token", ExceptionType.INFORMATION);
                        if (pagina == null)
                            throw new BusinessException("Conexión a facebook mal configurada. Falta el PAGE_ID", ExceptionType.INFORMATION);

                        // The value is the text after the first '=', up to any further '='.
                        string tokenValue = userToken.Split('=')[1];
                        string paginaValue = pagina.Split('=')[1];

                        // This lookup still runs with the app token, because the page id is
                        // resolved before the token is switched.
                        dynamic myAccount = facebookClientInstance.Get(paginaValue + "?fields=id");
                        pageID = myAccount.id;

                        facebookClientInstance.AccessToken = tokenValue;
                    }
                }

                return facebookClientInstance;
            }
            catch (FacebookOAuthException fe)
            {
                // Clearing the cache makes the next call repeat the whole setup instead of
                // returning a half-built client.
                facebookClientInstance = null;
                if ((fe).ErrorCode == 803)
                    throw new BusinessException("Usuario no encontrado en Facebook", ExceptionType.INFORMATION); 
                
                throw BLExceptionHandler.HandleException(fe);
            }
            catch (Exception e)
            {
                facebookClientInstance = null;
                throw BLExceptionHandler.HandleException(e);                
            }
        }

        #endregion
    }
}
