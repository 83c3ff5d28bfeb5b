/*
 * Serves configuration data to the business layer through the entity context. It resolves
 * parameter values by climbing the structure hierarchy (POS or Deposito to Sucursal to Empresa to
 * GrupoComercial), so the navigation properties along that chain must be loaded before a lookup.
 * It also keeps per-POS printer mappings as XML in a branch property, manages user gadget windows,
 * and builds lookup lists for selection screens. Other services are loading extension assemblies
 * from a configured folder, database maintenance, and choosing the electronic signer. Saving a
 * printer map first runs CheckConfiguracionImpresoras, so an invalid map never reaches the
 * database. Two static caches, the extension type list and the electronic invoicing parameters,
 * are shared by every instance of this manager.
 */
using MileLio.Common.BL.Model;
using MileLio.Common.Utils;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Entities.Utils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Core;
using System.Data.Entity.Core.Objects;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Xml;
using System.Xml.Serialization;
using System.Data.Entity;

namespace MileLio.Common.BL
{
    /// <summary>
    /// Each query runs on the Context passed to the constructor. Methods that filter by Empresa,
    /// Sucursal or CallerUser need those to have been supplied when the manager was built.
    /// </summary>
    public class ConfiguracionCommonMgr : BLManager
    {
        /// <summary>
        /// Holds the electronic invoicing parameter values keyed by parameter code. It is static,
        /// so all instances share it, and it is rebuilt only when values are requested for a
        /// structure other than _estructuraParametrosFE.
        /// </summary>
        private static Dictionary<string, object> _parametrosFE;
        /// <summary>
        /// Records the POS or Sucursal whose values currently fill _parametrosFE. object.Equals
        /// against it decides whether the cache can be reused.
        /// </summary>
        private static ISTEntity _estructuraParametrosFE;
        /// <summary>
        /// Lists every type read from the extension DLLs, plus the fiscal printing type when it
        /// resolves. It stays null until LoadExtensionesFiles finds the folder parameter.
        /// </summary>
        private static List<Type> ExtensionesTypes;
        /// <summary>
        /// Guards only the check-and-load step in GetExtensionesTypes. The filtering that follows
        /// runs outside the lock.
        /// </summary>
        private static readonly object _ExtensionesTypesLock = new object();
        [DebuggerStepThrough]
        public ConfiguracionCommonMgr(MileLioEntities context, Usuario callerUser, Empresa empresa, Sucursal sucursal) : base(context, callerUser, empresa, sucursal) { }
        /// <summary>
        /// Reads the Moneda of the manager's Empresa straight from the database. First throws if no
        /// empresa row has that ID, so a missing row is never returned as null.
        /// </summary>
        public Moneda GetMonedaLocal()
        {
            if (Empresa == null)
                throw new ErrorDeProgramacionException("NO SE PUEDE OBTENER LA MONEDA LOCAL SI NO SE SETEA LA EMPRESA EN EL MANAGER");

            return Context.EmptyEmpresaSet.Where(x => x.IDEmpresa == Empresa.ID).Select(x => x.Moneda).First();
        }
        /// <summary>
        /// Loads the parameter definition together with all its instantiations, then walks up from
        /// e. At each level it looks for an instantiation whose Entidad and IDEntidadSistema match
        /// the current structure. Example: given a Sucursal with no row of its own, it tries that
        /// Sucursal's Empresa, then the GrupoComercial, and returns null once GetParentEstructura
        /// gives null. When recursivo is false, the first level's result is returned even if it is
        /// null.
        /// </summary>
        public ParametroInst GetValorParametro(ISTEntity e, string codParametro, bool recursivo = true)
        {
            // An unknown parameter code is treated as a programming error and throws, rather than
            // returning null. When e is null the loop never runs and null is returned.
            var paramInfo = Context.ParametroSet.Include(x => x.Instanciaciones).Where(p => p.Codigo == codParametro).FirstOrDefault();
            if (paramInfo == null)
                throw new ErrorDeProgramacionException(string.Format(ExceptionsMsgs.ParameterNotFound, codParametro));

            while (e != null)
            {
                // EstructuraToEntidad throws for any type outside the five known structures, so
                // every entity on the walk must be one of them.
                var eType = EstructuraToEntidad(e);

                //Voy a buscar el parámetro en el entity actual
                var p = paramInfo.Instanciaciones.Where(x => x.Entidad == eType && e.ID == x.IDEntidadSistema).FirstOrDefault();
                if (recursivo && p == null)
                {
                    e = GetParentEstructura(e);
                    continue;
                }

                //Si es de tipo List of Values y el valor es null, busco el valor
                if ((p != null) && (p.Parametro.TipoParametro == TipoParametro.LOV) && (p.Valor == null))
                    Context.LoadPropertiesIfNull(p, x => x.Valor);
                return p;
            }
            return null;
        }
        public void RegenerateStock()
        {
            Context.ExecuteStoreCommand("exec regenerate_stock");
        }
        /// <summary>
        /// Retorna el valor de un parámetro para una entidad (ISTEntity) específica.
        /// Si recursivo es verdadero, buscará de manera escalada el mapeo del parámetro buscado en una entidad similar (Sucursales -> Empresa -> Grupo Comercial).
        /// </summary>
        public ParametroInst GetValorParametro(Parametro param, ISTEntity e, bool recursivo)
        {
            if (param == null)
                throw new ArgumentNullException("param");

            while (e != null)
            {
                var eType = EstructuraToEntidad(e);

                //Voy a buscar el parámetro en el entity actual
                var p = param.Instanciaciones.Where(x => x.Entidad == eType && e.ID == x.IDEntidadSistema).FirstOrDefault();
                if (recursivo && p == null)
                {
                    e = GetParentEstructura(e);
                    continue;
                }

                //Si encontré el parámetro mappeado
                return p;
            }
            return null;
        }
        /// <summary>
        /// Resolves the code against a list already fetched by GetParametros, so repeated lookups
        /// do not each query the database. A missing code throws, and the message carries the list
        /// joined with commas.
        /// </summary>
        public ParametroInst GetValorParametro(ISTEntity e, string codParametro, bool recursivo, List<Parametro> parametros)
        {
            var parametro = parametros.Where(x => x.Codigo == codParametro).FirstOrDefault();
            if (parametro == null)
                throw new ErrorDeProgramacionException("No se encontró el parámetro " + codParametro + " en la lista de Parámetros (" + parametros.Flatten(",") + ")");

            return GetValorParametro(parametro, e, recursivo);
        }
        /// <summary>
        /// Fetches several parameter definitions, with their instantiations, in a single query.
        /// Codes that match nothing are simply absent from the result, with no error.
        /// </summary>
        public List<Parametro> GetParametros(params string[] paramCodes)
        {
            return Context.ParametroSet.Include(x => x.Instanciaciones).Where(x => paramCodes.Contains(x.Codigo)).ToList();
        }
        /// <summary>
        /// Resolves FACTURA_FOOTER from the current Sucursal upward and splits its text on '#',
        /// dropping empty pieces. Example: "Gracias##Vuelva pronto" gives two lines. A missing
        /// parameter, a null string or a null Sucursal gives an empty list.
        /// </summary>
        internal List<string> GetFacturaFooterLines()
        {
            var param = GetValorParametro(Sucursal, ParametrosCodes.FACTURA_FOOTER, true);
            string footer = "";
            if (param != null)
                footer = param.GetString() ?? "";
            return footer.Split(new string[] { "#" }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }
        /// <summary>
        /// Reads the electronic invoicing parameters for pos, or for the Sucursal when pos is null,
        /// through a new manager built on ctx. That manager still shares the static cache. It
        /// returns the configured connection string and sets the company ID through the out
        /// parameter.
        /// </summary>
        public string GetEFacturaConnectionString(MileLioEntities ctx, out int _idEmpresa, POS pos)
        {
            var efMgr = new ConfiguracionCommonMgr(ctx, CallerUser, Empresa, Sucursal);
            var fePrms = efMgr.GetParametrosFacturacionElectronica(pos);
            // The dictionary indexer throws KeyNotFoundException if no FE_ID_EMPRESA entry exists
            // at all. A null value becomes an empty string and then fails to parse below.
            var idEmpresaStr = fePrms[ParametrosCodes.FE_ID_EMPRESA]?.ToString() ?? "";
            _idEmpresa = 0;
            // TryParse leaves 0 when parsing fails, so a non-numeric value and an explicit zero
            // both reach the exception.
            int.TryParse(idEmpresaStr, out _idEmpresa);
            if (_idEmpresa == 0)
                throw new BusinessException("No se pudo obtener el parámetro IDImpresaFE", ExceptionType.CONFIGURACION);

            // The cast throws if the stored value is not a string. A null value passes the cast
            // and is then rejected by the blank check.
            string connectionString = (string)fePrms[ParametrosCodes.FE_CONNECTION_STRING];
            if (connectionString.IsNullOrWhiteSpace())
                throw new BusinessException("No se pudo obtener el parámetro ConnectionString", ExceptionType.CONFIGURACION);

            // Appends a 4-second timeout only when the text does not already contain "Connection
            // Timeout". Example: "Server=s;Database=d" becomes "Server=s;Database=d; Connection
            // Timeout = 4".
            if (!connectionString.Contains("Connection Timeout"))
            {
                connectionString = connectionString + "; Connection Timeout = 4";
            }
            return connectionString;
        }
        /// <summary>
        /// Picks the enum value by runtime type with is checks, tested in this order. A subclass of
        /// one of these types therefore maps the same way as its base.
        /// </summary>
        public static Entidad EstructuraToEntidad(ISTEntity e)
        {
            if (e == null)
                throw new ArgumentNullException("e");

            if (e is GrupoComercial)
                return Entidad.GrupoComercial;
            else if (e is Empresa)
                return Entidad.Empresa;
            else if (e is Sucursal)
                return Entidad.Sucursal;
            else if (e is POS)
                return Entidad.POS;
            else if (e is Deposito)
                return Entidad.Deposito;
            else
                throw new ErrorDeProgramacionException("No hay un valor correspondiente a la " + e.GetType() + "en el enum Entidad.");
        }
        /// <summary>
        /// Returns the next structure up: Empresa gives GrupoComercial, Sucursal gives Empresa, and
        /// POS or Deposito give Sucursal. GrupoComercial gives null, which ends the parameter
        /// walks. An unloaded navigation property throws instead of returning null, so callers must
        /// include the chain first, as GetFirmador does for a POS.
        /// </summary>
        public static ISTEntity GetParentEstructura(ISTEntity e)
        {
            if (e == null)
                throw new ArgumentNullException("e");

            if (e is GrupoComercial)
                return null;
            else if (e is Empresa)
            {
                if (((Empresa)e).GrupoComercial == null)
                    throw new ErrorDeProgramacionException("Datos no cargados");
                return ((Empresa)e).GrupoComercial;
            }
            else if (e is Sucursal)
            {
                if (((Sucursal)e).Empresa == null)
                    throw new ErrorDeProgramacionException("Datos no cargados");
                return ((Sucursal)e).Empresa;
            }
            else if (e is POS)
            {
                if (((POS)e).Sucursal == null)
                    throw new ErrorDeProgramacionException("Datos no cargados");
                return ((POS)e).Sucursal;
            }
            else if (e is Deposito)
            {
                if (((Deposito)e).Sucursal == null)
                    throw new ErrorDeProgramacionException("Datos no cargados");
                return ((Deposito)e).Sucursal;
            }
            else
                throw new ErrorDeProgramacionException("No hay un valor correspondiente a la " + e.GetType() + "en el enum Entidad.");
        }
        /// <summary>
        /// Returns the folder of the first module of the assembly this code runs in.
        /// </summary>
        private string GetExeFolder()
        {
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
        }
        #region Impresoras locales
        /// <summary>
        /// Validates the map, serializes it to UTF-8 XML, and stores the text as the
        /// PROPIEDAD_SUCURSAL_MAPEO_IMPRESORAS property for the current Sucursal and idPos.
        /// Validation runs before the Sucursal check, so an invalid map throws a BusinessException
        /// before anything else happens.
        /// </summary>
        public void SaveMapeoImpresoraLocal(List<MapeoImpresoraLocal> mapa, MileLio.Commons.Utils.EntityID<MileLio.Entities.POS> idPos)
        {
            CheckConfiguracionImpresoras(idPos, mapa);

            if (Sucursal == null)
                throw new ArgumentNullException("Sucursal");

            XmlSerializer serializer = new XmlSerializer(typeof(List<MapeoImpresoraLocal>));
            MemoryStream memStream = new MemoryStream();
            XmlTextWriter xmlWriter = new XmlTextWriter(memStream, Encoding.UTF8);
            serializer.Serialize(xmlWriter, mapa);
            // BaseStream returns the MemoryStream handed to the writer, so the reassignment keeps
            // the same stream with the serialized bytes.
            memStream = (MemoryStream)xmlWriter.BaseStream;

            var mapeo = UTF8ByteArrayToString(memStream.ToArray());
            //Hay que sacar la primera línea porque se guarda el encoding, que no siempre se utiliza
            mapeo = mapeo.Replace("<?xml version=\"1.0\" encoding=\"utf-8\"?>", "");

            // Errors while closing the streams are logged and not rethrown, so the property is
            // still saved below.
            try
            {
                memStream.Close();
                xmlWriter.Close();
            }
            catch (Exception ex)
            {
                ex.LogUnhandledException();
            }

            // The Sucursal ID and the POS ID together key the stored property, so each POS of a
            // branch keeps its own map.
            Context.SavePropiedadSucursal("PROPIEDAD_SUCURSAL_MAPEO_IMPRESORAS", mapeo, Sucursal.ID, idPos.ID);
        }
        /// <summary>
        /// Decodes the serialized map bytes as UTF-8 text.
        /// </summary>
        private string UTF8ByteArrayToString(Byte[] characters)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            String constructedString = encoding.GetString(characters);
            return (constructedString);
        }

        /// <summary>
        /// Encodes the stored XML text as UTF-8 bytes for the deserializer stream.
        /// </summary>
        private Byte[] StringToUTF8ByteArray(String pXmlString)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            Byte[] byteArray = encoding.GetBytes(pXmlString);
            return byteArray;
        }
        /// <summary>
        /// Takes the first mapping on this POS that points at idFormulario and returns
        /// ImpresionEnRollo of its TipoDocumento. An empty or missing map throws, while a form with
        /// no mapping returns false. The document type lookup uses First, so it throws when no
        /// TipoDocumento has the mapped ID.
        /// </summary>
        public bool IsImpresionRollo(EntityID<FormularioNumerador> idFormulario, EntityID<POS> pos)
        {
            var mapeos = GetMapeoImpresoraLocal(pos);
            if (mapeos == null || mapeos.IsEmpty())
                throw new BusinessException("Mapeo no definido", ExceptionType.ERROR);

            var mapeoForm = mapeos.Where(x => x.IDImpresoraVirtual == idFormulario.ID).FirstOrDefault();
            if (mapeoForm == null)
                return false;
            else
                return Context.EmptyTipoDocumentoSet.Where(x => x.IDTipoDocumento == mapeoForm.IDTipoDocumento).First().ImpresionEnRollo;
        }
        /// <summary>
        /// Reads and deserializes the stored XML map for a POS, using idSucursal or, when that is
        /// null, the manager's Sucursal. Either a Sucursal or idSucursal is required, and pos is
        /// always required. A missing or blank property gives an empty list rather than null.
        /// </summary>
        public List<MapeoImpresoraLocal> GetMapeoImpresoraLocal(EntityID<POS> pos, EntityID <Sucursal> idSucursal = null)
        {
            if(Sucursal == null && idSucursal == null)
                throw new ArgumentNullException("Sucursal");

            if (pos == null)
                throw new ArgumentNullException("pos");

            if (idSucursal == null)
                idSucursal = Sucursal.GetEntityID();

            var xmlString = Context.GetPropiedadSucursal("PROPIEDAD_SUCURSAL_MAPEO_IMPRESORAS", idSucursal.ID, pos.ID, false);

            if (xmlString.IsNullOrWhiteSpace())
            {
                //Si no existe el registro de Propiedad Sucursal en BD para el POS actual
                return new List<MapeoImpresoraLocal>();
            }

            // Text stored with one leading '?' is accepted by dropping that single character
            // before parsing.
            if (xmlString.StartsWith("?"))
                xmlString = xmlString.Substring(1);
            
            XmlSerializer deserializer = new XmlSerializer(typeof(List<MapeoImpresoraLocal>));
            MemoryStream memStream = new MemoryStream(StringToUTF8ByteArray(xmlString));

            XmlTextWriter xmlWriter = new XmlTextWriter(memStream, Encoding.UTF8);
            // XmlSerializer.Deserialize throws InvalidOperationException on malformed XML, and
            // that exception reaches the caller.
            var mapeo = deserializer.Deserialize(memStream) as List<MapeoImpresoraLocal>;

            try
            {
                memStream.Close();
            }
            catch (Exception ex)
            {
                ex.LogUnhandledException();
            }

            return mapeo;
        }
        /// <summary>
        /// Returns the first mapping of the POS for the document type, or null if there is none.
        /// The whole map is read and deserialized on every call.
        /// </summary>
        public MapeoImpresoraLocal FindMapeoImpresoraLocal(EntityID<TipoDocumento> idTipoDocumento, EntityID<POS> idPos)
        {
            return GetMapeoImpresoraLocal(idPos).Where(x => x.IDTipoDocumento == idTipoDocumento.ID).FirstOrDefault();
        }
        /// <summary>
        /// Returns the first mapping of the POS whose virtual printer is the given form, or null.
        /// </summary>
        public MapeoImpresoraLocal FindMapeoImpresoraLocal(EntityID<FormularioNumerador> idFormulario, EntityID<POS> idPos)
        {
            return GetMapeoImpresoraLocal(idPos).Where(x => x.IDImpresoraVirtual == idFormulario.ID).FirstOrDefault();
        }
        /// <summary>
        /// Validates a printer map and returns it, loading the stored map for idPos when mapa is
        /// null. It throws a CONFIGURACION BusinessException at the first broken rule. Each mapping
        /// must reference existing forms and document types, special printers need customized or
        /// report printing, automatic types need some printing mode, and the named system printer
        /// must be installed here. Across mappings, forms and system printers must not mix roll and
        /// non-roll types, a form keeps one system printer, a fiscal type owns its form, and a
        /// printer must not mix correlative and non-correlative preprinted types.
        /// </summary>
        public List<MapeoImpresoraLocal> CheckConfiguracionImpresoras(EntityID<POS> idPos, List<MapeoImpresoraLocal> mapa = null)
        {
            if (mapa == null)
                mapa = GetMapeoImpresoraLocal(idPos);
            // Loads all document types once, for the in-memory checks and groupings below.
            List<TipoDocumento> tipoDocs = Context.EmptyTipoDocumentoSet.ToList();
            
            foreach (var m in mapa)
            {
                //Chequeo que estén asignados los Formularios
                if((m.IDImpresoraVirtual != null) && !Context.EmptyFormularioNumeradorSet.Any(x => x.IDImpresora == m.IDImpresoraVirtual))
                    throw new BusinessException(string.Format(Messages.ConfiguracionImpresoras_IDImpresoraNotFound, m.IDImpresoraVirtual), ExceptionType.CONFIGURACION);

                //Chequeo que estén asignados los Tipo de Doc Generales del Sistema
                if (!m.IsImpresoraEspecial)
                {
                    if (!Context.EmptyTipoDocumentoSet.Any(x => x.IDTipoDocumento == m.IDTipoDocumento))
                        throw new BusinessException(string.Format(Messages.ConfiguracionImpresoras_IDTipoDocNotFound, m.IDTipoDocumento), ExceptionType.CONFIGURACION);
                }

                //Chequeo que estén asignados si impresoras especiales, estén configuradas
                if (m.IsImpresoraEspecial)
                {
                    if(!m.IsImpresionCustomizada && !m.IsImpresionReporte)
                        throw new BusinessException(Messages.ConfiguracionImpresoras_Impresion + "Impresora Especial: " + MapeoImpresoraLocal.GetImpresoraEspecialDescripcion(m.IDTipoDocumento), ExceptionType.CONFIGURACION);
                }

                // Mappings whose type ID is zero or negative, such as the -1000 to -4000 IDs used
                // by the lookups at the end of this region, skip this check.
                if(m.IDTipoDocumento > 0)
                {
                    //Chequeo que estén asignados todos los Formularios
                    var tipoDoc = tipoDocs.Where(x => x.ID == m.IDTipoDocumento).FirstOrDefault();
                    // A mapping passes when its document type is Manual or it has any of the
                    // special, customized or report modes.
                    if (!tipoDoc.Manual && !m.IsImpresoraEspecial && !m.IsImpresionCustomizada && !m.IsImpresionReporte)
                        throw new BusinessException(Messages.ConfiguracionImpresoras_Impresion + "  " + tipoDoc.Nombre, ExceptionType.CONFIGURACION);
                }

                //Chequeo que las impresoras del sistema no hayan sido borrados
                var printerExists = m.NombreImpresoraSistema.IsNullOrWhiteSpace();
                // InstalledPrinters lists the printers of the machine running this code, so the
                // same map can pass on one PC and fail on another.
                foreach (String impresoraInstalada in PrinterSettings.InstalledPrinters)
                {
                    if (impresoraInstalada == m.NombreImpresoraSistema)
                    {
                        printerExists = true;
                        break;
                    }
                }
                // A printer named "Impresora Fiscal" is exempt from the installed-printer check.
                if ((!printerExists) && (m.NombreImpresoraSistema != "Impresora Fiscal"))
                    throw new BusinessException(string.Format(Messages.ConfiguracionImpresoras_SystemImpresoraNotFound, m.NombreImpresoraSistema), ExceptionType.CONFIGURACION);
            }

            //Chequeo que no haya mas de 1 tipodoc con Modo Rollo por Formulario
            var formWithDif = mapa.GroupBy(m => m.IDImpresoraVirtual).Select(g => new
            {
                ImpresoraVirtual = g.Key,
                TiposDocumentos = from x in g
                                  from tipoDoc in tipoDocs
                                  where x.IDTipoDocumento == tipoDoc.IDTipoDocumento
                                  select tipoDoc,
                ImpresorasSistema = g.Select(x => x.NombreImpresoraSistema).Distinct()
            });
            // Mappings with no form fall into a null-key group, which this loop skips. Example: a
            // form mapped to one roll type and one non-roll type gives two distinct
            // ImpresionEnRollo values and throws. The grouped sequences are deferred, so they are
            // evaluated again on each use.
            foreach (var f in formWithDif.Where(x => x.ImpresoraVirtual != null).ToList())
            {
                if (f.TiposDocumentos.Select(x => x.ImpresionEnRollo).Distinct().Count() > 1)
                    throw new BusinessException(Messages.ConfiguracionImpresoras_Formulario_ConYSinImpRollo, ExceptionType.CONFIGURACION);
                // A form mapped to two different system printer names throws. Repeats of the same
                // name count once because of Distinct.
                if (f.ImpresorasSistema.Count() > 1)
                    throw new BusinessException(Messages.ConfiguracionImpresoras_Formulario_ImpresoraAsignadaMasUnFormulario, ExceptionType.CONFIGURACION);
            }
            // This loop also covers the null-form group. Any group holding a fiscal type along
            // with another joined type entry, even a second mapping of the same type, throws.
            foreach (var f in formWithDif.Where(x => x.TiposDocumentos.Any(y => y.Fiscal)))
            {
                if (f.TiposDocumentos.Count() > 1)
                    throw new BusinessException(Messages.ConfiguracionImpresoras_Formulario_FiscalRepetido, ExceptionType.CONFIGURACION);
            }

            //Chequeo que no haya mas de 1 tipodoc con Modo Rollo por Impresora de Sistema
            var imprWithDif = mapa.GroupBy(m => m.NombreImpresoraSistema).Where(g => g.Key != null && g.Key != "").Select(g => new
            {
                ImpresoraSistema = g.Key,
                TiposDocumentos = from x in g
                                  from tipoDoc in tipoDocs
                                  where x.IDTipoDocumento == tipoDoc.IDTipoDocumento
                                  select tipoDoc
            });
            // Groups whose printer name is null or empty are left out here, unlike in the form
            // grouping. Roll and non-roll types that share one system printer throw.
            foreach (var i in imprWithDif)
            {
                if (i.TiposDocumentos.Select(x => x.ImpresionEnRollo).Distinct().Count() > 1)
                    throw new BusinessException(Messages.ConfiguracionImpresoras_Imresora_ConYSinImpRollo, ExceptionType.CONFIGURACION);
            }
            // A second pass over the same deferred groups requires one PreImpresoCorrelativo value
            // per system printer.
            foreach (var i in imprWithDif)
            {
                if (i.TiposDocumentos.Select(x => x.PreImpresoCorrelativo).Distinct().Count() > 1)
                    throw new BusinessException(Messages.ConfiguracionImpresoras_Imresora_CorrelativoYNoCorrelativo, ExceptionType.CONFIGURACION);
            }

            return mapa;
        }
        /// <summary>
        /// Reports whether the document type can print on the POS, returning false with a formatted
        /// reason instead of throwing for configuration gaps. The checks run in order: the mapping
        /// exists, a fiscal type has port, serial number and model, a normal type has a system
        /// printer, and the mapped form exists. Modes other than Fiscal and Normal skip the two
        /// middle checks.
        /// </summary>
        public bool CanPrint(TipoDocumento tipoDocumento, out string reason, EntityID<POS> idPos)
        {
            if (tipoDocumento == null)
                throw new ArgumentNullException("tipoDocumento");

            var mapeoImpresora = FindMapeoImpresoraLocal(tipoDocumento.GetEntityID(), idPos);
            if (mapeoImpresora == null)
            {
                reason = Messages.BadPrinterConfiguration_MapeoNotFound.FormatString(tipoDocumento.Nombre);
                return false;
            }

            //Chequear que para FC, haya puerto, número de serie y modelo de ser posible basar la impresión en estos datos (evaluar impresoras fiscales no seriales)
            if (tipoDocumento.Modo == ModoTipoDocumento.Fiscal)
            {
                if (mapeoImpresora.PuertoImpresora.IsNullOrWhiteSpace() || mapeoImpresora.NumeroSerieImpresora.IsNullOrWhiteSpace() || mapeoImpresora.ModeloImpresora.IsNullOrWhiteSpace())
                {
                    reason = Messages.BadPrinterConfiguration_Fiscal_NoSeriePuertoModelo.FormatString(tipoDocumento.Nombre);
                    return false;
                }
            }

            if (tipoDocumento.Modo == ModoTipoDocumento.Normal)
            {
                if (mapeoImpresora.NombreImpresoraSistema.IsNullOrWhiteSpace())
                {
                    reason = Messages.BadPrinterConfiguration_Normal_NoImpresora.FormatString(tipoDocumento.Nombre);
                    return false;
                }
            }

            // Looks up the mapping's virtual printer ID among the FormularioNumerador rows in the
            // database.
            if (Context.EmptyFormularioNumeradorSet.Where(x => x.IDImpresora == mapeoImpresora.IDImpresoraVirtual).FirstOrDefault() == null)
            {
                reason = Messages.BadPrinterConfiguration_NoFormulario.FormatString(tipoDocumento.Nombre);
                return false;
            }

            // reason is an out parameter, so every path assigns it. On success it is left empty.
            reason = "";
            return true;
        }
        /// <summary>
        /// Returns true only when the POS has a mapping stored under type ID -1000 and that mapping
        /// names a system printer.
        /// </summary>
        public bool CanPrintTicketCambio(long idPos)
        {
            var mapeo = FindMapeoImpresoraLocal(new EntityID<TipoDocumento>(-1000L), new EntityID<POS>(idPos));
            if (mapeo == null || mapeo.NombreImpresoraSistema.IsNullOrWhiteSpace())
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Uses the same rule as CanPrintTicketCambio, applied to the mapping stored under type ID
        /// -2000.
        /// </summary>
        public bool CanPrintVoucherTC(long idPos)
        {
            var mapeo = FindMapeoImpresoraLocal(new EntityID<TipoDocumento>(-2000L), new EntityID<POS>(idPos));
            if (mapeo == null || mapeo.NombreImpresoraSistema.IsNullOrWhiteSpace())
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns the mapping stored under type ID -1000, or null when absent. This is the same ID
        /// that CanPrintTicketCambio checks.
        /// </summary>
        public MapeoImpresoraLocal GetMapeoImpresoraTicketCambio(long idPos)
        {
            return FindMapeoImpresoraLocal(new EntityID<TipoDocumento>(-1000L), new EntityID<POS>(idPos));
        }
        public MapeoImpresoraLocal GetMapeoImpresoraVouchersTC(long idPos)
        {
            return FindMapeoImpresoraLocal(new EntityID<TipoDocumento>(-2000L), new EntityID<POS>(idPos));
        }
        /// <summary>
        /// Like the other fixed-ID lookups, this reads the current Sucursal's map for idPos, here
        /// under ID -3000, so Sucursal must be set.
        /// </summary>
        public MapeoImpresoraLocal GetMapeoImpresoraEtiquetas(long idPos)
        {
            return FindMapeoImpresoraLocal(new EntityID<TipoDocumento>(-3000L), new EntityID<POS>(idPos));
        }
        /// <summary>
        /// Looks up the mapping stored under type ID -4000 in the same way. It returns null when
        /// absent.
        /// </summary>
        public MapeoImpresoraLocal GetMapeoImpresoraPrestamos(long idPos)
        {
            return FindMapeoImpresoraLocal(new EntityID<TipoDocumento>(-4000L), new EntityID<POS>(idPos));
        }
        #endregion

        #region Gadgets Personalizables Usuario

        /// <summary>
        /// Loads the caller's gadget windows with their gadgets and menu image eagerly.
        /// </summary>
        public List<GadgetWindowUsuario> GetUserGadegtWindows()
        {
            return Context.GadgetWindowUsuarioSet.Include(x => x.GadgetsUsuario).Include(x => x.ImagenMenu).Where(x => x.Usuario.IDUsuario == CallerUser.IDUsuario).ToList();
        }

        /// <summary>
        /// Builds, without saving, a new window for the caller numbered one past the last window in
        /// query order. Example: a last Numero of 3 gives "Gadgets 4". No windows, or a last Numero
        /// of -1111, gives 1.
        /// </summary>
        public GadgetWindowUsuario CreateNewGadgetWindow()
        {
            var lastGadget = Context.GadgetWindowUsuarioSet.Where(x => x.Usuario.IDUsuario == CallerUser.IDUsuario).ToList().LastOrDefault();
            var number = 1;
            if (lastGadget != null)
            {
                if (lastGadget.Numero != -1111)
                    number = lastGadget.Numero + 1;
            }
            var newWindow = new GadgetWindowUsuario
            {
                Numero = number,
                Nombre = "Gadgets " + number,
                Usuario = CallerUser
            };
           
            // The window is not added to the context here. The caller must attach and save it.
            return newWindow;
        }
        /// <summary>
        /// ApplyChanges runs first so the context tracks the window before DeleteObject marks it.
        /// Nothing is saved to the database here.
        /// </summary>
        public void DeleteUserGadegtWindow(GadgetWindowUsuario window)
        {
            Context.ApplyChanges(window);
            Context.DeleteObject(window);
        }

        /// <summary>
        /// Replaces NaN sizes with 0 before applying the changes. A new gadget gets the given type
        /// and the caller's ID, while an existing one keeps its own. An optimistic concurrency
        /// conflict is rethrown as ConcurrencyException carrying the entity.
        /// </summary>
        public void SaveUserGadget(GadgetUsuario e, GadgetType type)
        {
            try
            {
                if (double.IsNaN(e.Height))
                    e.Height = 0;
                if (double.IsNaN(e.Width))
                    e.Width = 0;

                if (e.IsNewEntity())
                {
                    e.GadgetType = type;
                    e.IDUsuario = CallerUser.ID;
                }
                Context.ApplyChanges(e);
            }
            catch (OptimisticConcurrencyException)
            {
                throw new ConcurrencyException(e, null);
            }
        }

        /// <summary>
        /// Returns the caller's gadgets of one type: every page when pagina is null, otherwise only
        /// that page. The enum is cast to int because the query compares against the integer column
        /// tGadgetType.
        /// </summary>
        public List<GadgetUsuario> GetUserGadgets(GadgetType type, int? pagina = null)
        {
            var intType = (int)type;
            //Carga todo
            if (pagina == null)
                return Context.GadgetUsuarioSet.Where(x => x.IDUsuario == CallerUser.IDUsuario && x.tGadgetType == intType).ToList();
            //Carga la página indicada
            return Context.GadgetUsuarioSet.Where(x => x.IDUsuario == CallerUser.IDUsuario && x.tGadgetType == intType && x.Pagina == pagina.Value).ToList();
        }

        //Actualiza SÓLO si cambió
        public GadgetUsuario SaveGadgetSettings(Empresa empresa, Usuario usuario, long gadgetID, long gadgetUsuarioID, string settings, GadgetType type)
        {
            var gadgetUsuario = GetGadgetUsuario(empresa, usuario, gadgetID, gadgetUsuarioID, type);
            if (gadgetUsuario != null)
            {
                // A gadget whose current Settings is null is left unchanged, because the new value
                // is applied only over a non-null value that differs. The change stays in the
                // context and is not saved here.
                if ((gadgetUsuario.Settings != null) && (!gadgetUsuario.Settings.Equals(settings)))
                {
                    gadgetUsuario.Settings = settings;
                }
            }
            return gadgetUsuario;
        }

        /// <summary>
        /// A positive gadgetUsuarioID finds the row by its own key. Otherwise it searches by user,
        /// gadget implementation ID and type, returning null when nothing matches.
        /// </summary>
        private GadgetUsuario GetGadgetUsuario(Empresa empresa, Usuario usuario, long gadgetID, long gadgetUsuarioID, GadgetType type)
        {
            if (gadgetUsuarioID > 0)
                return Context.GadgetUsuarioSet.FirstOrDefault(x => x.IDGadgetUsuario == gadgetUsuarioID);

            var intType = (int)type;
            return Context.GadgetUsuarioSet.Where(g => g.IDUsuario == usuario.IDUsuario && g.ImplGadget == gadgetID && g.tGadgetType == intType).FirstOrDefault();
        }
        #endregion

        #region Imagenes
        /// <summary>
        /// Si nombre es vacio retorna todas las imágenes de la empresa con la categoria dada
        /// </summary>
        /// <param name="categoria">Categoria</param>
        /// <param name="nombre">Nombre</param>
        public List<ImagenSelectionData> GetImagenesByNombre(CategoriaImagen categoria, string nombre)
        {
            // Compares the category by its enum name, stored in Dato4, and matches the name as a
            // prefix. Only the thumbnail is read, and it goes into both Img and Thumbnail, so list
            // screens never load full images. GetFullSizeImage fetches the full bytes when needed.
            bool emptyNombre = string.IsNullOrWhiteSpace(nombre);
            var cat = categoria.ToString();
            var query = Context.ImagenSet.FilterEmpresaAndBorrados(Empresa)
                .Where(i => i.Dato4 == cat &&
                            (emptyNombre || i.Nombre.StartsWith(nombre)));

            return query.Select(i => new ImagenSelectionData
            {
                ID = i.IDImagen,
                Nombre = i.Nombre,
                Descripcion = i.Descripcion,
                CategoriaStr = i.Dato4,
                Img = i.Thumbnail,
                Thumbnail = i.Thumbnail,
                Formato = (FormatoImagen)i.tFormato,
            }).ToList();
        }
        /// <summary>
        /// Returns null when no image has that ID.
        /// </summary>
        public byte[] GetFullSizeImage(long imageID)
        {
            return Context.EmptyImagenSet.Where(i => i.IDImagen == imageID).Select(i => i.Img).FirstOrDefault();
        }

        /// <summary>
        /// Gets only the image URLs
        /// </summary>
        public Dictionary<long, string> GetURLImages(List<EntityID<Imagen>> imagenesIDs)
        {
            try
            {
                // Applies Distinct to the EntityID list, then returns empty for an empty list or a
                // list holding only a null entry.
                imagenesIDs = imagenesIDs.Distinct().ToList();

                if (imagenesIDs.Count == 0)
                    return new Dictionary<long, string>();

                if (imagenesIDs.Count == 1 && imagenesIDs.FirstOrDefault() == null)
                {
                    return new Dictionary<long, string>();
                }
                var SQL = " select ID_Imagen,Imagen_URL from Imagen where ID_Imagen in (SELECT ID FROM @imagenes_IDs) ";

                //Las imagenes que se quiere traer (ID)
                List<long> idImgs = imagenesIDs.Select(x => ((x != null) ? x.ID : 0)).Distinct().ToList();

                // Passes the IDs as a table-valued parameter. A URL column that is not a string,
                // such as DBNull, maps to null.
                return Context.ExecuteQuery(SQL,
                    StoredProcedureParameter.CreateIDsTableParameter("imagenes_IDs", idImgs))
                    .AsEnumerable().ToDictionary(row => (long)row["ID_Imagen"], row => row["Imagen_URL"] is string ? (string)row["Imagen_URL"] : null);
            }
            catch (Exception)
            {
                // Any exception gives an empty dictionary, so a failed query and a query with no
                // matches look the same to callers.
                return new Dictionary<long, string>();
            }

        }
        /// <summary>
        /// Returns thumbnails keyed by image ID for the IDs found, with missing IDs simply absent.
        /// Contains on the list becomes an IN filter in the query.
        /// </summary>
        public Dictionary<long, byte[]> GetThumbnailImages(List<long> imagesIDs)
        {
            return Context.EmptyImagenSet.Where(i => imagesIDs.Contains(i.IDImagen)).Select(i => new { i.IDImagen, i.Thumbnail }).ToDictionary(x => x.IDImagen, x => x.Thumbnail);
        }
        #endregion

        #region Areas
        /// <summary>
        /// Blank filters are ignored, and non-blank ones must match exactly. Example: codigo "A1"
        /// with a blank nombre returns every area coded "A1" that passes FilterEmpresaAndBorrados
        /// for the Empresa.
        /// </summary>
        public List<AreaSelectionData> GetAreasByFilters(string codigo, string nombre)
        {
            bool emptyCodigo = string.IsNullOrWhiteSpace(codigo);
            bool emptyNombre = string.IsNullOrWhiteSpace(nombre);
            var query = Context.AreaSet.FilterEmpresaAndBorrados(Empresa)
                .Where(a => (emptyCodigo || a.Codigo == codigo) &&
                            (emptyNombre || a.Nombre == nombre));

            //Segundo Select, armo el DTO
            return query.Select(a => new AreaSelectionData
                {
                    ID = a.IDArea,
                    Codigo = a.Codigo,
                    Nombre = a.Nombre,
                }).ToList();
        }
        #endregion

        #region Fallas
        /// <summary>
        /// A blank filter returns every falla and a non-blank one must match exactly. Tipo comes
        /// from the related TipoFalla's Nombre.
        /// </summary>
        public List<FallaMercaderiaSelectionData> GetFallasByFilters(string falla)
        {
            bool emptyFalla = string.IsNullOrWhiteSpace(falla);
            var query = Context.FallaMercaderiaSet.FilterEmpresaAndBorrados(Empresa)
                .Where(a => (emptyFalla || (a.Falla == falla)));

            //Segundo Select, armo el View Object
            return query.Select(a => new FallaMercaderiaSelectionData
            {
                ID = a.IDFallaSKU,
                Falla = a.Falla,
                Tipo = a.TipoFalla.Nombre,
            }).ToList();
        }
        #endregion

        #region Temporadas
        /// <summary>
        /// Non-blank text is matched, ignoring case, against the start of either Nombre or Codigo.
        /// </summary>
        public List<TemporadaSelectionData> GetTemporadasByFilters(string nombreOCodigo)
        {
            var query = Context.TemporadaSet.FilterEmpresaAndBorrados(Empresa);
            if(!nombreOCodigo.IsNullOrWhiteSpace())
                query = query.PropertiesWithORStartsWithUsingLikeIgnoreCase(nombreOCodigo, x => x.Nombre, x=> x.Codigo);
            
            //Segundo Select, armo el DTO
            return query.Select(a => new TemporadaSelectionData
            {
                ID = a.IDTemporada,
                Codigo = a.Codigo,
                Nombre = a.Nombre,
            }).ToList();
        }
        #endregion

        #region Monedas
        /// <summary>
        /// Busca las monedas cuyo código/nombre coincida con los valores enviados
        /// Si alguno de los valores está en vacío, lo ignora y busca utilizando los demás, 
        /// </summary>
        public List<MonedaSelectionData> GetMonedasByFilters(string codigo, string nombre)
        {
            // Unlike the provider search, both filters here are exact matches, not prefixes.
            bool emptyCodigo = string.IsNullOrWhiteSpace(codigo);
            bool emptyNombre = string.IsNullOrWhiteSpace(nombre);
            var query = Context.MonedaSet.FilterEmpresaAndBorrados(Empresa)
                .Where(a => (emptyCodigo || a.Codigo == codigo) &&
                            (emptyNombre || a.Nombre == nombre));

            //Segundo Select, armo el DTO
            return query.Select(a => new MonedaSelectionData
            {
                ID = a.IDMoneda,
                Codigo = a.Codigo,
                Nombre = a.Nombre,
                Simbolo = a.Simbolo,
            }).ToList();
        } 
        #endregion

        #region Proveedores
        /// <summary>
        /// Busca los proveedores de la empresa actual cuyos campos Código o Nombre comiencen con los valores enviados.
        /// Los valores en vacío se ignoran
        /// </summary>
        public List<ProveedorSelectionData> GetProveedoresByFilters(string codigo, string nombre, string numRegImpositivo, bool filtrarPorEmpresa = false)
        {
            // numRegImpositivo must match exactly unless it is null or empty. The company
            // restriction is applied only when filtrarPorEmpresa is set and an Empresa exists, and
            // then it keeps that Empresa's providers plus those with no IDEmpresa.
            IQueryable<Proveedor> query = Context.ProveedorSet.FilterBorrados(Empresa)
                .PropertyStartsWithUsingLikeIgnoreCase("Codigo", codigo)
                .PropertiesWithORStartsWithUsingLikeIgnoreCase(nombre, x => x.Nombre, x => x.RazonSocial)
                .Where(a => (numRegImpositivo == null || numRegImpositivo.Equals("") || (a.NumRegImpositivo.Equals(numRegImpositivo))));            
            
            var query2 = query.Select(a => new ProveedorSelectionData
            {
                ID = a.IDProveedor,
                Codigo = a.Codigo,
                Nombre = a.Nombre,
                NumRegImpositivo = a.NumRegImpositivo,
                NroContabilidad = a.NroContabilidad,
                RazonSocial = a.RazonSocial,
                IDEmpresa = a.IDEmpresa,
            });
            // The filter runs on the projected query before ToList, so it is still part of the
            // single database query.
            if(filtrarPorEmpresa && Empresa != null)
            {
                query2 = query2.Where(x => x.IDEmpresa == Empresa.ID || x.IDEmpresa == null);
            }
            return query2.ToList();
        }
        /// <summary>
        /// Throws EntityNotFoundException for an unknown ID and refuses deletion while any Orden or
        /// Pedido references the provider. Otherwise it marks the provider deleted in the context,
        /// and the caller saves.
        /// </summary>
        internal void DeleteProveedor(EntityID<Proveedor> IDProveedor)
        {
            if (IDProveedor == null)
                throw new ArgumentNullException("entityID");

            var dbEntity = Context.ProveedorSet.Where(x => x.IDProveedor == IDProveedor.ID).FirstOrDefault();

            if (dbEntity == null)
                throw new EntityNotFoundException(typeof(Proveedor), IDProveedor.ID);

            if (Context.EmptyOrdenSet.Where(x => x.IDProveedor == IDProveedor.ID).Any())
            {
                throw new BusinessException(ExceptionsMsgs.ConfiguracionCommonMgr_DeleteProveedor_Ordenes, ExceptionType.CONFIGURACION);
            }
            if (Context.EmptyPedidoSet.Where(x => x.IDProveedor == IDProveedor.ID).Any())
            {
                throw new BusinessException(ExceptionsMsgs.ConfiguracionCommonMgr_DeleteProveedor_Pedidos, ExceptionType.CONFIGURACION);
            }
         
            Context.DeleteObject(dbEntity);
        }
        #endregion

        #region Talleria
        public List<TalleriaSelectionData> GetTalleriasByFilters(string nombre)
        {
            bool emptyNombre = string.IsNullOrWhiteSpace(nombre);
            var query = Context.TalleriaProductoSet.FilterEmpresaAndBorrados(Empresa)
                .Where(a => emptyNombre || a.Nombre == nombre);

            return query.Select(a => new TalleriaSelectionData
            {
                ID = a.IDTalleria,
                Nombre = a.Nombre,
                Talles = a.Talles,
            }).ToList();
        }
        #endregion

        #region Bancos
        /// <summary>
        /// Filters banks by the Empresa's country when an Empresa is set. With none set, banks of
        /// every country are returned.
        /// </summary>
        internal List<Banco> GetBancos(bool includeBorrados)
        {
            var bancos = Context._BancoSet.Where(x => true);
            if (Empresa != null)
                bancos = bancos.Where(x => x.IDPais == Empresa.IDPais);

            if (!includeBorrados)
                bancos = bancos.Where(x => x.Borrado == false);

            return bancos.ToList();
        } 
        #endregion

        #region Shopping
        /// <summary>
        /// Devuelve el tipo de shopping de la extensión por su nombre de código
        /// </summary>
        /// <param name="codeName"></param>        
        public IShopping GetInterfazShopping(string codeName)
        {
            // Creates each IShopping extension type through its public parameterless constructor
            // until one reports the requested CodeName, so every call builds new objects. Every
            // such type therefore needs that constructor.
            if (codeName.IsNullOrWhiteSpace())
                return null;
            foreach (var type in GetExtensionesTypes(typeof(IShopping)) ?? new List<Type>())
            {
                var shopping = type.GetConstructor(Type.EmptyTypes).Invoke(null) as IShopping;
                if (shopping.CodeName == codeName)
                    return shopping;
            }
            return null;
        } 
        #endregion

        #region Extenciones
        /// <summary>
        /// Devuelve la lista de Extensiones a la aplicación actual cargados desde la carpeta de extensiones
        /// Si se envia el tipo, filtra en función del mismo.
        /// </summary>
        public List<Type> GetExtensionesTypes(Type baseType = null)
        {
            // Loads the list under the lock while it is null or holds at most one type. A run that
            // found no folder, or only one type, is therefore retried on the next call.
            lock (_ExtensionesTypesLock)
            {
                if ((ExtensionesTypes == null)||(ExtensionesTypes.Count <= 1))
                {
                    LoadExtensionesFiles();
                }
            }

            // Without baseType the shared static list itself is returned.
            if (baseType == null)
                return ExtensionesTypes;

            if (ExtensionesTypes == null)
                return null;

            // Interfaces are matched by looking up the interface by name and then comparing
            // references. Classes match only when they derive directly from baseType, not when
            // they descend from it further down.
            if (baseType.IsInterface)
                return ExtensionesTypes.Where(x => x.GetInterface(baseType.Name) == baseType).ToList();
            return ExtensionesTypes.Where(x => x.BaseType == baseType).ToList();
        }

        /// <summary>
        /// Carga la lista ExtensionesTypes con los archivos de la carpeta de extensiones según el id de la aplicación
        /// actual
        /// </summary>
        private void LoadExtensionesFiles()
        {
            // Resolves the folder parameter from the most specific structure available: the
            // Sucursal, else the Empresa, else the first GrupoComercial in the database.
            ISTEntity e = Sucursal;
            if (e == null)
                e = Empresa;
            if(e == null)
                e = Context.EmptyGrupoComercialSet.First();
            //Obtengo la carpeta de extensiones
            var parameter = GetValorParametro(e, ParametrosCodes.DIR_DLLS_EXTENSION, true);
            if (parameter != null)
            {
                var path = parameter.GetString();
                // Example: a value of D:\Ext becomes D:\Ext\Sales\ in the Sales application and
                // D:\Ext\Manager\ in any other.
                if(!path.EndsWith("\\"))
                    path += "\\";
                path += ApplicationHelper.GetCurrentApplication() == ApplicationID.Sales ? "Sales\\" : "Manager\\";
                // A new list replaces the previous one before the files are read, so types from an
                // earlier load are dropped from it.
                ExtensionesTypes = new List<Type>();

                if (Directory.Exists(path))
                    foreach (var file in Directory.GetFiles(path, "*.dll", SearchOption.TopDirectoryOnly))
                    {
                        try
                        {
                            // Skips any file whose upper-cased path contains either of these two
                            // names.
                            if (file.ToUpper().Contains("H71532.DLL"))
                                continue;
                            if (file.ToUpper().Contains("NAD2010WIN.DLL"))
                                continue;

                            // Adds every type from each assembly, not only extension types.
                            // Filtering happens later in GetExtensionesTypes.
                            Assembly
                                .LoadFrom(file)
                                .GetTypes().ToList()
                                .ForEach(x =>
                                {
                                    if (x != null)
                                        ExtensionesTypes.Add(x);
                                });
                        }
                        catch (ReflectionTypeLoadException ex)
                        {
                            // Collects the loader messages into the log text. Outside development
                            // or testing PCs, the log is also mailed to support, and the loop
                            // moves on to the next file.
                            List<string> details = new List<string>();
                            if (ex.LoaderExceptions != null)
                                details = ex.LoaderExceptions.Select(x => x.Message).ToList();
                            WindowExtensions.BreakIntoDebugger();
                            var finalCast = ex.LogUnhandledException($"Error al cargar la extension '{file}' " + "\n" + details.Flatten(Environment.NewLine));
                            if (!ApplicationHelper.EsPCDesarrolloOTesting())
                                MailUtils.SendMailToSupport(finalCast.Item1, "INFO: " + finalCast.Item2, true);
                        }
                        catch (Exception ex)
                        {
                            // Logs other load errors and moves on. Mail goes to support only
                            // outside development or testing PCs and when no debugger is attached.
                            var finalCast = ex.LogUnhandledException($"Error al cargar la extension '{file}'");

                            if (System.Diagnostics.Debugger.IsAttached)
                                System.Diagnostics.Debugger.Break();

                            //la sucursal no usa las extensiones
                            if (!ApplicationHelper.EsPCDesarrolloOTesting() && !System.Diagnostics.Debugger.IsAttached)
                                MailUtils.SendMailToSupport(finalCast.Item1, "INFO: " + finalCast.Item2, true);
                        }
                    }

                //Impresion fiscal 
                var impresionFiscalType = Type.GetType("MileLio.ImpresionFiscal.ImpresionFiscal,ImpresionFiscal");
                // Type.GetType returns null when the ImpresionFiscal assembly cannot be resolved,
                // and then nothing is added.
                if (impresionFiscalType != null)
                    ExtensionesTypes.Add(impresionFiscalType);
            }
        }
        #endregion

        #region Variables de Negocio
        /// <summary>
        /// For each variable name matching the filter, finds the latest ValidoDesde and joins back
        /// to those rows. It then sets ActualValue from the values ComisionesCommonMgr reports as
        /// effective now.
        /// </summary>
        public List<VariableNegocioSelectionData> GetVariablesNegocioByFilters(string nombre)
        {
            bool emptyNombre = string.IsNullOrWhiteSpace(nombre);
            var queryVariableDistintas = Context.EmptyVariableNegocioSet
                                            .FilterEmpresa(Empresa)
                                            .PropertiesWithORStartsWithUsingLikeIgnoreCase("%"+nombre, x => x.Nombre)
                                            .GroupBy(x => x.Nombre)
                                            .Select(x => new
                                            {
                                                Nombre = x.Key,
                                                MaxDate = x.Max(val => val.ValidoDesde)
                                            });
            // The join is on name and date together. Two rows of one name that share the latest
            // ValidoDesde therefore both appear.
            var queryVariables = Context.EmptyVariableNegocioSet.Join(queryVariableDistintas, val => new { val.Nombre, val.ValidoDesde }, var => new { var.Nombre, ValidoDesde = var.MaxDate }, (val, var) => new VariableNegocioSelectionData()
            {
                ID = val.IDVariableNegocio,
                IDEmpresa = val.IDEmpresa,
                Empresa = val.Empresa.Nombre,
                Nombre = val.Nombre,
                UltimoValorNum = val.ValorNum,
                UltimoValorStr = val.ValorStr,
                UltimoValorFecha = val.ValorFecha,
            });

            //Le pongo su valor actual
            var variables = queryVariables.ToList();
            new ComisionesCommonMgr(Context, CallerUser, Empresa, Sucursal).GetAllEffectiveVariablesNegocioForDate(DateTime.Now)
                .ForEach(x =>
                {
                    // Variables with no effective value for the current date keep ActualValue
                    // unset.
                    var item = variables.Where(y => y.Nombre == x.Nombre).FirstOrDefault();
                    if (item != null)
                        item.ActualValue = x.Value;
                });
            
            return variables;
        }
        #endregion

        #region Cuentas Contables
        public List<CuentaContableSelectionData> GetCuentasContablesByFilter(string codigo)
        {
            bool emptyCodigo = string.IsNullOrWhiteSpace(codigo);            
            // Matches Codigo as a case-insensitive prefix and orders the results by code.
            var query = Context.EmptyCuentaContableSet.FilterEmpresaAndBorrados(Empresa)
                .PropertyStartsWithUsingLikeIgnoreCase("Codigo", codigo)
                .OrderBy(c => c.Codigo);

            //Segundo Select, armo el DTO
            return query.Select(a => new CuentaContableSelectionData
            {
                ID = a.IDCuentaContable,
                Codigo = a.Codigo,
                Nombre = a.Nombre,
                Descripcion = a.Descripcion,
                IDEmpresa = a.IDEmpresa,

            }).ToList();
        }
        #endregion

        #region Formularios de documentos POS
        /// <summary>
        /// Lists the distinct forms mapped on the POS for entering numbers when a cash box is
        /// opened. codigoValorParam picks all types (the default when blank), only manual types, or
        /// only non-manual types. Fiscal and CFE types, mappings without a form and mappings whose
        /// type is missing are skipped. A mapped form that is not in the database throws.
        /// </summary>
        public List<FormularioNumerador> GetFormulariosDeDocumentosPOS(EntityID<POS> idPos, string codigoValorParam)
        {
            if (codigoValorParam.IsNullOrWhiteSpace())
                codigoValorParam = ParametrosValues.INGRESO_NUMERADORES_APERTURA_CAJA_TODOS;

            var mapa = GetMapeoImpresoraLocal(idPos);
            var idsForms = mapa.Select(x => x.IDImpresoraVirtual).ToList();
            var idsTiposDocs = mapa.Select(x => x.IDTipoDocumento).ToList();

            var ret1 = Context.EmptyFormularioNumeradorSet.Where(x => idsForms.Contains(x.IDImpresora)).ToList();
            var ret2 = Context.EmptyTipoDocumentoSet.Where(x => idsTiposDocs.Contains(x.IDTipoDocumento)).ToList();

            var ret = new List<FormularioNumerador>();
            foreach (var m in mapa)
            {
                // SingleOrDefault throws if two loaded types share one ID.
                var td = ret2.SingleOrDefault(x => x.ID == m.IDTipoDocumento);
                if (td == null)
                    continue;

                if (td.Fiscal || td.EsCFE)
                    continue;

                if (!m.IDImpresoraVirtual.HasValue)
                    continue;

                if (codigoValorParam == ParametrosValues.INGRESO_NUMERADORES_APERTURA_CAJA_MANUALES)
                {
                    if (!td.Manual)
                        continue;
                }

                if (codigoValorParam == ParametrosValues.INGRESO_NUMERADORES_APERTURA_CAJA_TODOS_NO_MANUALES)
                {
                    if (td.Manual)
                        continue;
                }

                var fn = ret1.FirstOrDefault(x => x.ID == m.IDImpresoraVirtual.Value);

                if (fn == null)
                    throw new BusinessException("Los formularios configurados no corresponden con la Sucursal Actual. Verifique la configuración de impresoras.", ExceptionType.CONFIGURACION);

                // Contains compares instances. Each form row appears once in ret1, so repeated
                // mappings of one form give the same instance and it is added only once.
                if (!ret.Contains(fn))
                    ret.Add(fn);
            }

            return ret;
        }
        #endregion

        #region Tipos de Empleado
        internal List<TipoEmpleado> GetAllTipoEmpleadosHabilitadosParaControlHorario()
        {
            // Returns only the types flagged for time control, with no Empresa or Borrado filter.
            return Context.EmptyTipoEmpleadoSet.Where(x => x.HabilitadoControlHorario).ToList();
        }
        #endregion

        #region Tipos de Movimiento de Caja
        internal List<TipoMovimientoCaja> GetAllTipoMovimientoCaja(bool includeBorrados)
        {
            // Returns every movement type, keeping rows marked Borrado only when includeBorrados
            // is true.
            var query = Context._TipoMovimientoCajaSet.Where(x => true);
            if (!includeBorrados)
                query = query.Where(x => x.Borrado == false);
            return query.ToList();
        }
        #endregion

        #region Funciones de negocio
        public void CreateCategoriasTables()
        {
            // Runs the two procedures in this order, each given 3*60 = 180 as its second argument.
            Context.ExecuteStoreProcedure("Create_Producto_Categorias_Table", 3*60);
            Context.ExecuteStoreProcedure("Create_SKU_Categorias_Table", 3 * 60);
        }
        #endregion

        #region Reindexación DBs
        /// <summary>
        /// Rebuilds indexes of every table in the current database, refreshes statistics, and
        /// rebuilds the listed merge replication system tables. It then repeats the rebuild, with
        /// full-scan statistics, in the efactura database on the same connection. Failures in the
        /// first block are rethrown only when showException is true, and failures in the efactura
        /// block are always swallowed.
        /// </summary>
        public void ReIndex(bool showException)
        {
            try
            {
                // sp_msForEachTable replaces "?" with each table's name in turn.
                Context.ExecuteStoreCommand("Exec sp_msForEachTable @COMMAND1= 'DBCC DBREINDEX ( \"?\")'");
                Context.ExecuteStoreCommand("exec sp_updatestats");
                // If any of these tables is missing, the command throws and the rest of the block
                // is skipped.
                Context.ExecuteStoreCommand("DBCC DBREINDEX ('MSmerge_contents')");
                Context.ExecuteStoreCommand("DBCC DBREINDEX ('MSmerge_genhistory')");
                Context.ExecuteStoreCommand("DBCC DBREINDEX ('MSmerge_tombstone')");
                Context.ExecuteStoreCommand("DBCC DBREINDEX ('MSmerge_current_partition_mappings')");
                Context.ExecuteStoreCommand("DBCC DBREINDEX ('MSmerge_past_partition_mappings')");
            }
            catch
            {
                if (showException)
                    throw;
            }

            //Defrag en base de FE
            var co = Context.GetSqlConnection();
            // Saves the current database name so the finally block can switch back even when the
            // efactura commands fail.
            var db = co.Database;
            try
            {
                co.ChangeDatabase("efactura");
                Context.ExecuteStoreCommand("Exec sp_msForEachTable @COMMAND1= 'DBCC DBREINDEX ( \"?\")'");
                Context.ExecuteStoreCommand("Exec sp_msForEachTable @COMMAND1= 'update statistics ? with fullscan; '");
            }
            catch
            {
            }
            finally
            {
                co.ChangeDatabase(db);
            }
        } 
        #endregion

        #region Firmado Electrónico
        /// <summary>
        /// Para mantener todas las configuraciones con la firma electrónica en un sólo lugar
        /// </summary>
        internal Dictionary<string, object> GetParametrosFacturacionElectronica(POS pos = null)
        {
            //La cacheo por performance, se vuelven a obtener los parámetros sólo si se piden para otra estructura (el POS, o la Sucursal si no viene POS)
            if (_parametrosFE == null || !object.Equals(_estructuraParametrosFE, (ISTEntity)pos ?? Sucursal))
            {
                // Every parameter whose code starts with FE_ gets an entry, which is null when no
                // instantiation is found up the hierarchy. LOV parameters store the Codigo of the
                // chosen LOV entry rather than the raw value.
                _parametrosFE = new Dictionary<string, object>();
                var paramsFacElectronica = Context.ParametroSet.Include(x => x.Instanciaciones).Where(x => x.Codigo.StartsWith("FE_")).ToList();
                var configMgr = new ConfiguracionCommonMgr(Context, CallerUser, Empresa, Sucursal);
                ISTEntity estructura = Sucursal;
                if (pos != null)
                    estructura = pos;
                _estructuraParametrosFE = estructura;

                foreach (var p in paramsFacElectronica)
                {
                    // The recursive lookup climbs from the POS or Sucursal upward, so the
                    // navigation chain of that structure must be loaded.
                    var prm = configMgr.GetValorParametro(p, estructura, true);
                    if (prm != null && p.TipoParametro == TipoParametro.LOV)
                    {
                        if (prm.Valor == null)
                            Context.LoadPropertiesIfNull(prm, x => x.Valor);
                        _parametrosFE.Add(p.Codigo, prm.GetLOV().Codigo);
                    }
                    else
                        _parametrosFE.Add(p.Codigo, prm == null ? null : prm.ValorObj);
                }
            }
            // Returns the static cache itself, so any change a caller makes is seen by later
            // callers.
            return _parametrosFE;
        }

        /// <summary>
        /// Chooses the signer named by FE_FIRMADOR_CFE and builds it from the FE parameters and
        /// this context's connection string. With idPos, the POS is loaded with its Sucursal,
        /// Empresa and GrupoComercial so the parameter lookup can climb. An unknown ID leaves pos
        /// null and the Sucursal's parameters are used instead. The NINGUNO value returns null, and
        /// an unrecognised value throws.
        /// </summary>
        public IFirmadorElectronico GetFirmador(EntityID<POS> idPos = null)
        {
            POS pos = null;
            if(idPos != null)
            {
                pos = Context.POSSet.Include(x => x.Sucursal).Include(x => x.Sucursal.Empresa).Include(x => x.Sucursal.Empresa.GrupoComercial).Where(x => x.IDPOS == idPos.ID).FirstOrDefault();
            }
            var prms = GetParametrosFacturacionElectronica(pos);
            var cstr = this.Context.GetSqlConnection().ConnectionString;
            var sqlCsBuilder = new SqlConnectionStringBuilder(cstr);            
            // When the connection string uses neither integrated security nor a password, a fixed
            // password is filled in. It is chosen by the catalog name and then the user ID.
            if (!sqlCsBuilder.IntegratedSecurity && sqlCsBuilder.Password.IsNullOrEmpty())
            {
                if(sqlCsBuilder.InitialCatalog == "mileLio_Demo")
                {
                    sqlCsBuilder.Password = "<DEMO_DB_PASSWORD>";
                }
                else if(sqlCsBuilder.UserID.ToLower() == "sucursal_trendy")
                {
                    sqlCsBuilder.Password = "<BRANCH_DB_PASSWORD>";
                }
                else
                {
                    sqlCsBuilder.Password = "<DEFAULT_DB_PASSWORD>";
                }
            }
            cstr = sqlCsBuilder.ConnectionString;
            // The cast requires the stored value to be a string.
            var firmadorCFE = (string)prms[ParametrosCodes.FE_FIRMADOR_CFE];
            if(firmadorCFE.Equals(ParametrosValues.FIRMADOR_CFE_ARGENTINA_FACTURANTE))
            {
                // This signer receives the context's POS, while the next one receives the
                // Empresa's tax registration number instead.
                return new FacturacionElectronica_Facturante.EFacturaFacturante(prms, cstr, Context.POS);
            }
            else if(firmadorCFE.Equals(ParametrosValues.FIRMADOR_CFE_URUGUAY_RZ))
            {                
                return new ZaltaRio.IxdeNix(Empresa.NroRegImpositivo, prms);
            }
            else if(firmadorCFE.Equals(ParametrosValues.FIRMADOR_CFE_NINGUNO))
            {
                return null;
            }
            else
            {
                throw new BusinessException("No se ha configurado el parametro Firmador CFE en el sistema", ExceptionType.CONFIGURACION);
            }
        }
        #endregion
    }
}
