/*
 * Resolves and stores settings through the .NET configuration system, and builds database and
 * login values from an optional plain-text connection file. Reads and writes funnel through
 * GetProperty and SaveProperty: a Scope plus an optional id are folded into the stored setting
 * name, and GetSettings picks the applicationSettings section or the per-user MileLio_Settings
 * section. GetLogingSucursal, GetLogingPOS and GetConnectionString first consult
 * IgnoreMileLioConnectionConfigFile and the text file's location, parse KEY=VALUE lines, and fall
 * back to the Application-scoped setting whenever the file is ignored, absent, switched off or
 * unreadable. RawPrintLine is a small holder for the text and layout of one printed line.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Threading;
using System.Configuration;
using MileLio.Commons.Exceptions;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Every member is static and no state is kept between calls: each read or write reopens the
    /// configuration, so a save is visible to the next read in the same process only through the
    /// saved file.
    /// </summary>
    public static class PropertiesManager
    {
        /// <summary>
        /// SaveProperty removes this declaration from values before storing them, so a serialized
        /// XML document can be nested inside the setting's value element.
        /// </summary>
        public const string XML_HEADER = @"<?xml version=""1.0"" encoding=""utf-8""?>";

        /// <summary>
        /// Base keys for the Get/Save/Exists methods; except for StaticApplication reads, the
        /// stored name adds the scope and id as a suffix.
        /// </summary>
        public const string CONNECTION_STRING = "ConnectionString";
        public const string CONTAINS_QUERY_MAX = "ContainsQueryMax";
        public const string USER_BARMANAGER_LAYOUT = "UserBarManagerLayout";
        public const string IMAGEN_FONDO = "ImagenFondo";
        public const string IMAGEN_FONDO_OPTION = "ImagenFondoOption";
        public const string LOGING_EMPRESA = "EmpresaID";
        public const string LOGING_SUCURSAL = "SucursalID";
        public const string LOGING_POS = "PosID";
        public const string POS_ADMITE_FACT_EMPLEADO = "POSAdmiteFactEmpleado";
        /// <summary>
        /// Prefix of per-grid layout keys; ClearUserGridsLayout finds them with Contains, so any
        /// text may follow the prefix before the scope suffix.
        /// </summary>
        public const string GRID_CONTROL_LAYOUT = "GridcontrolLayout_";
        public const string LOG_ERROR_ID = "LogErrorID";
        public const string ARQUEO_CAJA_VALORES = "ArqueoCajaValores";
        public const string ROTACION_STOCK_MOVIMIENTOS = "RotacionStockMovimientos";
        public const string IGNORE_MILELIO_CONNECTION_CONFIG_TXT = "IgnoreMilelioConnectionConfigTxt";

        /// <summary>
        /// Both paths are fixed absolute paths and are checked again on every call, which is why
        /// callers call this once to test for null and again to open the file.
        /// </summary>
        public static string GetMILELIO_CONNECTION_CONFIG_TXT_FILE_NAME()
        {
            string config_folder = @"C:\MileLio_Files\MileLio_Connection_Config.txt";
            string config_root = @"C:\MileLio_Connection_Config.txt";

            // The MileLio_Files folder is checked first, so its copy wins when both files exist.
            // Returns null when neither exists.
            if (File.Exists(config_folder))
            {
                return config_folder;
            }
            else if (File.Exists(config_root))
            {
                return config_root;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// A stored empty string still counts as existing, because GetProperty returns "" rather
        /// than null; after ClearUserBarManagerLayout the key still exists.
        /// </summary>
        private static bool ExistsProperty(string key, long? id, Scope scope)
        {
            return GetProperty(key, id, scope) != null;
        }

        public static bool ExistsStaticApplicationProperty(string key)
        {
            return ExistsProperty(key, null, PropertiesManager.Scope.StaticApplication);
        }

        public static bool ExistsApplicationProperty(string key)
        {
            return ExistsProperty(key, null, PropertiesManager.Scope.Application);
        }

        public static bool ExistsSucursalProperty(string key, long id)
        {
            return ExistsProperty(key, id, PropertiesManager.Scope.Sucursal);
        }

        public static bool ExistsUserProperty(string key, long id)
        {
            return ExistsProperty(key, id, PropertiesManager.Scope.User);
        }

        /// <summary>
        /// Returns the trimmed inner XML of the matching setting, or null when no setting has the
        /// built name.
        /// </summary>
        private static string GetProperty(string key, long? id, Scope scope)
        {
            // Sucursal, Pos and User scopes need an id because it forms part of the stored name.
            if ((scope != PropertiesManager.Scope.StaticApplication) && (scope != PropertiesManager.Scope.Application) && (id == null))
                throw new ErrorDeProgramacionException("Se debe pasar un ID al GetProperty cuando el scope no es Application");

            // Zero is refused for every scope, including Application and StaticApplication when an
            // id is supplied.
            if ((id != null) && ((long)id == 0))
                throw new ErrorDeProgramacionException("No se puede pasar un ID = 0 al GetProperty()");

            Configuration config = null;

            // StaticApplication reads the executable's shared config; every other scope reads the
            // per-user configuration, which is also where SaveProperty writes.
            if (scope == PropertiesManager.Scope.StaticApplication)
            {
                config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            }
            else
            {
                config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);
            }

            SettingElementCollection settings = GetSettings(scope != PropertiesManager.Scope.StaticApplication, config);

            // StaticApplication uses the key unchanged; otherwise the name is key_Scope or
            // key_Scope_id, e.g. ("EmpresaID", Application) gives "EmpresaID_Application" and
            // ("PosID", Sucursal, 5) gives "PosID_Sucursal_5".
            var keyEnding = scope == PropertiesManager.Scope.StaticApplication ? key : key + "_" + scope.ToString() + (id != null ? "_" + id.ToString() : "");

            var setting = settings.Get(keyEnding);

            if (setting == null)
                return null;

            // InnerXml returns markup as written, so a value saved as an XML fragment comes back
            // as that fragment and not as its text content.
            string version = setting.Value.ValueXml.InnerXml;

            if (version == null)
                return null;

            return version.Trim();
        }

        public static string GetStaticApplicationProperty(string key)
        {
            return GetProperty(key, null, PropertiesManager.Scope.StaticApplication);
        }

        public static string GetApplicationProperty(string key)
        {
            return GetProperty(key, null, PropertiesManager.Scope.Application);
        }

        public static string GetSucursalProperty(string key, long id)
        {
            return GetProperty(key, id, PropertiesManager.Scope.Sucursal);
        }

        public static string GetUserProperty(string key, long id)
        {
            return GetProperty(key, id, PropertiesManager.Scope.User);
        }

        /// <summary>
        /// Writes one setting into the per-user MileLio_Settings section and saves that
        /// configuration file immediately.
        /// </summary>
        private static void SaveProperty(string key, string value, long? id, Scope scope)
        {
            if (scope == PropertiesManager.Scope.StaticApplication)
                throw new ErrorDeProgramacionException("No se puede guardar una propiedad de scope StaticApplication");

            // A null id never equals 0, so only an explicit zero is rejected; the public wrappers
            // always pass an id for Sucursal and User.
            if ((scope != PropertiesManager.Scope.Application) && (id == 0))
                throw new ErrorDeProgramacionException("No se puede pasar un ID = 0 al SaveProperty()");

            // The XML declaration cannot appear inside an element, so it must be removed before
            // the value is assigned as inner XML below.
            value = value.Replace(XML_HEADER, "");

            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);

            SettingElementCollection settings = GetSettings(true, config);

            // The name is built in the same key_Scope_id form as GetProperty so that a saved value
            // can be read back, e.g. SaveUserProperty(USER_BARMANAGER_LAYOUT, v, 7) writes
            // "UserBarManagerLayout_User_7".
            SettingElement element = new SettingElement(key + "_" + scope.ToString() + (id == null ? "" : "_" + id.ToString()), SettingsSerializeAs.String);

            XmlDocument doc = new XmlDocument();

            // The XmlDocument only acts as a factory for the value element that ValueXml needs.
            element.Value.ValueXml = doc.CreateElement("value");
            // Assigning InnerXml parses the string as markup, so a serialized layout becomes child
            // elements and text that is not well-formed XML content makes this throw before
            // anything is saved.
            element.Value.ValueXml.InnerXml = value;

            settings.Add(element);

            // Saving persists the per-user file; a new read reopens the configuration and sees
            // this value.
            config.Save();

        }

        public static void SaveApplicationProperty(string key, string value)
        {
            SaveProperty(key, value, null, PropertiesManager.Scope.Application);
        }

        public static void SaveSucursalProperty(string key, string value, long id)
        {
            SaveProperty(key, value, id, PropertiesManager.Scope.Sucursal);
        }

        public static void SaveUserProperty(string key, string value, long id)
        {
            SaveProperty(key, value, id, PropertiesManager.Scope.User);
        }

        /// <summary>
        /// Overwrites the layout with an empty value rather than removing the setting, so readers
        /// get "" instead of null.
        /// </summary>
        public static void ClearUserBarManagerLayout(long userID)
        {
            PropertiesManager.SaveUserProperty(USER_BARMANAGER_LAYOUT, "", userID);
        }

        /// <summary>
        /// Removes every grid layout setting for one user from the per-user section and saves the
        /// file.
        /// </summary>
        public static void ClearUserGridsLayout(long userID)
        {
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);

            SettingElementCollection settgings = GetSettings(true, config);

            var settingsEnumerator = settgings.GetEnumerator();

            List<SettingElement> settingsToRemove = new List<SettingElement>();

            while (settingsEnumerator.MoveNext())
            {
                string name = (settingsEnumerator.Current as SettingElement).Name;
                if (name.Contains(GRID_CONTROL_LAYOUT))
                {
                    // The suffix matches names like "GridcontrolLayout_X_User_7" for userID 7;
                    // "GridcontrolLayout_X_User_17" ends with "User_17", which does not end with
                    // "User_7", so other users' layouts are left alone.
                    if (name.EndsWith(Scope.User.ToString() + "_" + userID.ToString()))
                    {
                        settingsToRemove.Add(settingsEnumerator.Current as SettingElement);
                    }
                }
            }

            // Matches are removed only after enumeration has finished, since removing items while
            // enumerating the collection would invalidate the enumerator.
            settingsToRemove.ForEach(x => { settgings.Remove(x); });

            config.Save();
        }

        /// <summary>
        /// Returns the per-user MileLio_Settings collection when isUserSettings is true, otherwise
        /// the first section of applicationSettings.
        /// </summary>
        private static SettingElementCollection GetSettings(bool isUserSettings, Configuration config)
        {
            if (isUserSettings)
            {
                if (config.SectionGroups["userSettings"] == null)
                    throw new ErrorDeProgramacionException("userSettings no definido en AppConfig");

                if (config.SectionGroups["userSettings"].Sections["MileLio_Settings"] == null)
                    throw new ErrorDeProgramacionException("MileLio_Settings no definido en userSettings");

                return (config.SectionGroups["userSettings"].Sections["MileLio_Settings"] as ClientSettingsSection).Settings;
            }
            else
            {
                // Whichever section comes first in applicationSettings is used, whatever its name.
                if (config.SectionGroups["applicationSettings"].Sections[0] == null)
                    throw new ErrorDeProgramacionException("applicationSettings.Sections[0] no definido");

                return (config.SectionGroups["applicationSettings"].Sections[0] as ClientSettingsSection).Settings;
            }
        }

        /// <summary>
        /// Member names become part of the stored setting names through ToString, so renaming a
        /// member changes which stored settings are found.
        /// </summary>
        private enum Scope
        {
            StaticApplication,
            Application,
            Sucursal,
            Pos,
            User
        }

        /// <summary>
        /// Read from the shared application config; a missing setting means false, and a value that
        /// Boolean.Parse rejects throws a FormatException to the caller.
        /// </summary>
        public static bool IgnoreMileLioConnectionConfigFile
        {
            get
            {
                string result = PropertiesManager.GetStaticApplicationProperty(PropertiesManager.IGNORE_MILELIO_CONNECTION_CONFIG_TXT);

                if (result == null)
                    return false;
                else
                    return Boolean.Parse(result);
            }
        }

        /// <summary>
        /// Gets the branch id from the connection text file when it is in use, otherwise from the
        /// Application-scoped LOGING_SUCURSAL setting.
        /// </summary>
        public static String GetLogingSucursal()
        {
            if (PropertiesManager.IgnoreMileLioConnectionConfigFile || PropertiesManager.GetMILELIO_CONNECTION_CONFIG_TXT_FILE_NAME() == null)
            {
                return PropertiesManager.GetApplicationProperty(LOGING_SUCURSAL);
            }

            StreamReader streamReader = null;

            try
            {
                streamReader = File.OpenText(PropertiesManager.GetMILELIO_CONNECTION_CONFIG_TXT_FILE_NAME());

                string s;

                string sucursal_id = "";

                while ((s = streamReader.ReadLine()) != null)
                {
                    // Lines starting with '#' and blank lines are skipped as comments.
                    if (!s.StartsWith("#") && !StringUtils.IsNullOrWhiteSpace(s))
                    {
                        // The key is everything before the first '=' and is not trimmed, so "KEY
                        // =x" does not match any case; a line with no '=' makes Substring throw,
                        // which ends in the fallback in the catch block.
                        string key = s.Substring(0, s.IndexOf("="));

                        // Only the first '=' splits the line, so the value may itself contain '='.
                        string value = s.Substring(s.IndexOf("=") + 1);

                        switch (key)
                        {
                            case "USE_CONNECTION_FILE":
                                {
                                    // USE_CONNECTION_FILE=false stops reading and returns the
                                    // config setting at once; true just moves on to the next line.
                                    if (Boolean.Parse(value))
                                    {
                                        // Inside the switch, continue moves on to the next line of
                                        // the while loop.
                                        continue;
                                    }
                                    else
                                    {
                                        return PropertiesManager.GetApplicationProperty(LOGING_SUCURSAL);
                                    }
                                }
                            // If the key appears more than once, the last occurrence wins.
                            case "SALES_LOG_SUCURSAL_ID":
                                {
                                    sucursal_id = value.Trim();
                                    break;
                                }
                            default:
                                {
                                    continue;
                                }
                        }
                    }
                }

                // A missing or blank SALES_LOG_SUCURSAL_ID also falls back to the config setting.
                if (!StringUtils.IsNullOrWhiteSpace(sucursal_id))
                    return sucursal_id;

                return PropertiesManager.GetApplicationProperty(LOGING_SUCURSAL);
            }
            catch
            {
                // Any failure (unreadable file, line without '=', invalid boolean) silently
                // returns the config setting.
                return PropertiesManager.GetApplicationProperty(LOGING_SUCURSAL);
            }
            finally
            {
                // Errors while closing are swallowed so they cannot replace the value already
                // returned.
                try
                {
                    if (streamReader != null)
                        streamReader.Close();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Same parsing and fallbacks as GetLogingSucursal, but reads SALES_LOG_POS_ID and falls
        /// back to the Application-scoped LOGING_POS setting.
        /// </summary>
        public static String GetLogingPOS()
        {
            if (PropertiesManager.IgnoreMileLioConnectionConfigFile || PropertiesManager.GetMILELIO_CONNECTION_CONFIG_TXT_FILE_NAME() == null)
            {
                return PropertiesManager.GetApplicationProperty(LOGING_POS);
            }

            StreamReader streamReader = null;

            try
            {
                streamReader = File.OpenText(PropertiesManager.GetMILELIO_CONNECTION_CONFIG_TXT_FILE_NAME());

                string s;

                string pos_id = "";

                while ((s = streamReader.ReadLine()) != null)
                {
                    if (!s.StartsWith("#") && !StringUtils.IsNullOrWhiteSpace(s))
                    {
                        string key = s.Substring(0, s.IndexOf("="));

                        string value = s.Substring(s.IndexOf("=") + 1);

                        switch (key)
                        {
                            case "USE_CONNECTION_FILE":
                                {
                                    if (Boolean.Parse(value))
                                    {
                                        continue;
                                    }
                                    else
                                    {
                                        return PropertiesManager.GetApplicationProperty(LOGING_POS);
                                    }
                                }
                            case "SALES_LOG_POS_ID":
                                {
                                    pos_id = value.Trim();
                                    break;
                                }
                            default:
                                {
                                    continue;
                                }
                        }
                    }
                }

                if (!StringUtils.IsNullOrWhiteSpace(pos_id))
                    return pos_id;

                return PropertiesManager.GetApplicationProperty(LOGING_POS);
            }
            catch
            {
                return PropertiesManager.GetApplicationProperty(LOGING_POS);
            }
            finally
            {
                try
                {
                    if (streamReader != null)
                        streamReader.Close();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Builds an Entity Framework connection string from the text file's SERVER, DATABASE,
        /// INTEGRATED_SECURITY, USERNAME and PASSWORD keys, or returns the Application-scoped
        /// CONNECTION_STRING setting when the file is not used.
        /// </summary>
        public static String GetConnectionString()
        {
            if (PropertiesManager.IgnoreMileLioConnectionConfigFile || PropertiesManager.GetMILELIO_CONNECTION_CONFIG_TXT_FILE_NAME() == null)
            {
                return PropertiesManager.GetApplicationProperty(CONNECTION_STRING);
            }

            StreamReader streamReader = null;
            // Declared outside the try block so the catch can show the line being read when the
            // error occurred; it is null if opening the file failed.
            string s = null;

            try
            {
                streamReader = File.OpenText(PropertiesManager.GetMILELIO_CONNECTION_CONFIG_TXT_FILE_NAME());

                string server = "";
                string database = "";
                // Keys missing from the file keep these defaults, so they appear as empty values
                // or False in the built string.
                bool integratedSecurity = false;
                string username = "";
                string password = "";

                while ((s = streamReader.ReadLine()) != null)
                {
                    if (!s.StartsWith("#") && !StringUtils.IsNullOrWhiteSpace(s))
                    {
                        string key = s.Substring(0, s.IndexOf("="));

                        string value = s.Substring(s.IndexOf("=") + 1);

                        switch (key)
                        {
                            case "USE_CONNECTION_FILE":
                                {
                                    if (Boolean.Parse(value))
                                    {
                                        continue;
                                    }
                                    else
                                    {
                                        return PropertiesManager.GetApplicationProperty(CONNECTION_STRING);
                                    }
                                }
                            case "SERVER":
                                {
                                    server = value.Trim();
                                    break;
                                }
                            case "DATABASE":
                                {
                                    database = value.Trim();
                                    break;
                                }
                            case "INTEGRATED_SECURITY":
                                {
                                    // An invalid boolean here throws and is reported through the
                                    // catch block's message box.
                                    integratedSecurity = Boolean.Parse(value.Trim());
                                    break;
                                }
                            case "USERNAME":
                                {
                                    username = value.Trim();
                                    break;
                                }
                            case "PASSWORD":
                                {
                                    password = value.Trim();
                                    break;
                                }
                            default:
                                {
                                    continue;
                                }
                        }
                    }
                }

                // For SERVER=srv and DATABASE=db with no other keys, this gives "Data
                // Source=srv;Initial Catalog=db;Integrated Security=False;User id=;Password=;..."
                // inside the provider connection string, after the EFModel metadata resources.
                return StringUtils.FormatString(@"metadata=res://*/EFModel.csdl|" +
                                                @"res://*/EFModel.ssdl|" +
                                                @"res://*/EFModel.msl;" +
                                                @"provider=System.Data.SqlClient;provider connection string=""" +
                                                @"Persist Security Info=True;Data Source={0};Initial Catalog={1};Integrated Security={2};User id={3};Password={4};Connection Timeout=15;MultipleActiveResultSets=True""",
                                                  server, database, integratedSecurity, username, password);

            }
            catch (Exception ex)
            {
                // Unlike the login-id readers, a failure here is shown to the user before falling
                // back to the config setting.
                MessageBox.Show(StringUtils.FormatString("Error al Leer el archivo de Conexión. Linea: {0}. Error: {1}. Se utilizará el app.config", s, ex.Message));
                return PropertiesManager.GetApplicationProperty(CONNECTION_STRING);
            }
            finally
            {
                try
                {
                    if (streamReader != null)
                        streamReader.Close();
                }
                catch
                {
                }
            }
        }
    }

    /// <summary>
    /// Holds the text and layout options of one line sent to a printer; the properties can be
    /// changed after construction.
    /// </summary>
    public class RawPrintLine
    {
        public int FeedAfter { get; set; }

        public string Text { get; set; }

        public PrintAlignment Alignment { get; set; }

        public FontWeigth FontWeigth { get; set; }

        public bool TotalFeedAfter { get; set; }

        /// <summary>
        /// Only the text is required; by default a line has PrintAlignment.IZQUIERDA,
        /// FontWeigth.NORMAL, no feed and no total feed.
        /// </summary>
        public RawPrintLine(string text, PrintAlignment alignment = PrintAlignment.IZQUIERDA, FontWeigth weigth = FontWeigth.NORMAL, int feed = 0, bool totalFeed = false)
        {
            this.Text = text;
            this.Alignment = alignment;
            this.FontWeigth = weigth;
            this.FeedAfter = feed;
            this.TotalFeedAfter = totalFeed;
        }

        /// <summary>
        /// Returns a copy of the text with each "´" replaced by an apostrophe.
        /// </summary>
        private string TransformText(string text)
        {
            return text.Replace("´", "'");
        }
    }
}
