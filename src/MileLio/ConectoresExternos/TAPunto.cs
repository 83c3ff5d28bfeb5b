/*
 * Invoice property reader that gets a discount from a card read through the TAPuntoICliente
 * component, with no window of its own. The parameters string must hold one RutaConfiuracion=
 * entry naming a key=value configuration file. LeerTarjeta parses that file, creates and
 * configures the component from it, asks the component to read a card and, on success, fills
 * resultado with the discount percentage and holder data. The component is released in a finally
 * block after every attempt, so each call, including the constructor's and every RequestData,
 * creates it again. Errors reach the caller as BusinessException.
 */
using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using System;
using System.Linq;
using TAPuntoICliente;

namespace MileLio.ConectoresExternos
{
    public class TAPunto : IPropiedadExternaFacturaReader
    {
        #region Fields

        private PropiedadExternaFacturaBasic resultado;
        /// <summary>
        /// Raw parameter string from the constructor; LeerTarjeta splits it on ';' on every read.
        /// </summary>
        private string Parameters;
        private Config configuracion;
        /// <summary>
        /// Non-null only while a read is in progress, since LeerTarjeta's finally block releases it
        /// and sets it back to null.
        /// </summary>
        private TAPuntoICliente.TAPunto ComponenteTA;
        #endregion

        #region IPropiedadExternaFacturaReader Members

        public TAPunto(string parameters)
        {
            Parameters = parameters;
            // A card read is tried at construction, so the constructor itself can throw
            // BusinessException and may fill Result before RequestData is called.
            LeerTarjeta();
        }

        public string Sistema
        {
            get { throw new NotImplementedException(); }
        }

        public long IDReader
        {
            get { return 5; }
        }

        public bool RequestData()
        {
            // Reads again from scratch. A failed read returns false but keeps any earlier
            // resultado.
            return LeerTarjeta();
        }

        #endregion

        #region Metodos

        /// <summary>
        /// Creates the component, loads the configuration and copies its four required values into
        /// it, with configuration mode and printing turned off. Any failure, including a
        /// BusinessException from LeerArchivoConfiguracion, is wrapped into one BusinessException
        /// whose message ends with the inner message.
        /// </summary>
        private void InicializarComponente(string rutaArchivoConfiguracion)
        {
            try
            {
                this.ComponenteTA = new TAPuntoICliente.TAPunto();
                this.ComponenteTA.Componente = true;
                this.ComponenteTA.ComProcesa = TAPuntoICliente.TAPunto.COMP_PROCESA.COMP_PROCESA_CREDITO;
                this.configuracion = this.LeerArchivoConfiguracion(rutaArchivoConfiguracion);

                if (this.configuracion == null)
                    throw new BusinessException("Ocurrió un error al leer el archivo de configuración.", ExceptionType.ERROR);

                this.ComponenteTA.Empresa = this.configuracion.Empresa;
                this.ComponenteTA.Caja = this.configuracion.Caja;
                this.ComponenteTA.Deposito = this.configuracion.Deposito;
                this.ComponenteTA.DireccionIP = this.configuracion.DireccionIP;
                this.ComponenteTA.HabConfig = false;
                this.ComponenteTA.Imprime = false;
            }
            catch (Exception ex)
            {
                throw new BusinessException("Ocurrió un error al tratar de inicializar el componente TALink.\n" + ex.Message, ExceptionType.ERROR);
            }
        }

        /// <summary>
        /// Parses lines of the form NAME=value, skipping blank lines and lines that start with '#'.
        /// Names are compared case-sensitively after trimming, unknown names are ignored, and a
        /// repeated name keeps its last value. RUBRO is optional; the other four must be non-blank
        /// or parsing fails.
        /// </summary>
        private Config LeerArchivoConfiguracion(string filename)
        {
            if (!System.IO.File.Exists(filename))
            {
                throw new BusinessException(StringUtils.FormatString("No existe el archivo de configuración '{0}'.", filename), ExceptionType.ERROR);
            }

            Config configuracion = null;

            try
            {
                String[] file = System.IO.File.ReadAllLines(filename);
                configuracion = new Config();

                foreach (string line in file)
                {
                    if (StringUtils.IsNullOrWhiteSpace(line))
                        continue;
                    if (line.StartsWith("#"))
                        continue;

                    // Only the first '=' splits and both sides are trimmed, so " CAJA = 3=A "
                    // gives the name CAJA and the value "3=A". A non-comment line with no '='
                    // makes IndexOf return -1, Substring throws, and the catch below turns that
                    // into the file-read BusinessException.
                    string parametro = (line.Substring(0, line.IndexOf("="))).Trim();
                    string value = (line.Substring(line.IndexOf("=") + 1)).Trim();

                    switch (parametro)
                    {
                        case ("EMPRESA"):
                            {
                                configuracion.Empresa = value;
                                break;
                            }
                        case ("CAJA"):
                            {
                                configuracion.Caja = value;
                                break;
                            }
                        case ("DEPOSITO"):
                            {
                                configuracion.Deposito = value;
                                break;
                            }
                        case ("DIRECCION_IP"):
                            {
                                configuracion.DireccionIP = value;
                                break;
                            }
                        case ("RUBRO"):
                            {
                                configuracion.Rubro = value;
                                break;
                            }
                        default:
                            {
                                break;
                            }
                    }
                }

                if (StringUtils.IsNullOrWhiteSpace(configuracion.Empresa))
                    throw new BusinessException("No se configuró el parámetro 'EMPRESA' en el archivo de configuración de TALink.", ExceptionType.ERROR);

                if (StringUtils.IsNullOrWhiteSpace(configuracion.Caja))
                    throw new BusinessException("No se configuró el parámetro 'CAJA' en el archivo de configuración de TALink.", ExceptionType.ERROR);
                if (StringUtils.IsNullOrWhiteSpace(configuracion.Deposito))
                    throw new BusinessException("No se configuró el parámetro 'DEPOSITO' en el archivo de configuración de TALink.", ExceptionType.ERROR);
                if (StringUtils.IsNullOrWhiteSpace(configuracion.DireccionIP))
                    throw new BusinessException("No se configuró el parámetro 'DIRECCION_IP' en el archivo de configuración de TALink.", ExceptionType.ERROR);
            }
            catch (Exception ex)
            {
                // The missing-parameter exceptions above are also caught here, so their message
                // ends up after the generic file error text.
                throw new BusinessException(StringUtils.FormatString("Ocurrió un error al leer el archivo de configuración '{0}'.", filename) + "\n" + ex.Message, ExceptionType.ERROR);
            }

            return configuracion;
        }

        /// <summary>
        /// Shared by the constructor and RequestData. It checks Parameters, initializes the
        /// component if needed, reads the card and then releases the component.
        /// </summary>
        private bool LeerTarjeta()
        {
            try
            {
                string aux = Parameters;

                // Empty segments are dropped, so "RutaConfiuracion=C:\x\cfg.txt;" still counts as
                // one entry, while two non-empty entries fail the check below.
                string[] list = aux.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);

                if (StringUtils.IsNullOrWhiteSpace(aux) || list.Length != 1)
                {
                    throw new BusinessException("No se definieró el parámetro Directorio requerido por la interfaz TALINK.\n" +
                        "    Parámetro Directorio = ruta del directorio de trabajo (formato C:\\xxx\\).", ExceptionType.ERROR);
                }

                string directorioPath = "";

                foreach (string parametro in list)
                {
                    // If the single entry lacks this prefix, directorioPath stays empty and the
                    // file lookup fails with the missing-file message.
                    if (parametro.Contains("RutaConfiuracion="))
                    {
                        directorioPath = parametro.Replace("RutaConfiuracion=", "");
                        
                    }
                }

                if (ComponenteTA == null)
                    InicializarComponente(directorioPath);

                if(ComponenteTA.LeerTarjeta())
                {
                    // The result id is this reader's IDReader. PorcDesc goes into Resultado as
                    // text, and the holder's band id, name and CI go into DatosAdicionales under
                    // fixed keys.
                    resultado = new PropiedadExternaFacturaBasic(IDReader);
                    resultado.Autorizado = true;
                    resultado.Propiedad = "DESCUENTO";
                    resultado.Resultado = ComponenteTA.PorcDesc.ToString();
                    resultado.DatosAdicionales.Add("BandaTarjetaId", ComponenteTA.BandaTarjetaId.ToString());
                    resultado.DatosAdicionales.Add("TITULAR", ComponenteTA.Titular);
                    resultado.DatosAdicionales.Add("CI_TITULAR", ComponenteTA.CI);
                    return true;
                }

                return false;
            }
            catch (BusinessException)
            {
                // Rethrown as is, so messages already built are not wrapped a second time.
                throw;
            }
            catch (Exception ex)
            {
                throw new BusinessException("Ocurrió un error al leer la tarjeta con el componente TALink.\n" + ex.Message, ExceptionType.ERROR);
            }
            finally 
            {
                try
                {
                    if (ComponenteTA != null)
                    {
                        // The field is cleared before Liberar, so even if releasing throws, the
                        // next read starts with a new component.
                        TAPuntoICliente.TAPunto componente = ComponenteTA;
                        ComponenteTA = null;
                        componente.Liberar();
                    }
                }
                catch(Exception)
                {
                    // An exception thrown here replaces any exception already leaving the try
                    // block.
                    throw new BusinessException("Ocurrió un error al liberar el componente TALink.", ExceptionType.ERROR);
                }
            }
        }


        #endregion

        #region IPropiedadExternaFacturaReader Members


        public string ImageAdress
        {
            get { return "./Images/groupon2.jpg"; }
        }

        public string ConnectionData
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public IPropiedadExternaFactura Result
        {
            get { return resultado; }
        }

        #endregion
    }

    /// <summary>
    /// Values read from the configuration file. All start null, and RUBRO is stored but never
    /// copied to the component.
    /// </summary>
    public class Config
    {
        #region Fields

        #endregion

        #region Constructors

        public Config()
        {

        }

        #endregion

        #region Properties
        public string Empresa { get; set; }

        public string Caja { get; set; }

        public string Deposito { get; set; }

        public string DireccionIP { get; set; }

        public string Rubro { get; set; }

        #endregion
    }

}
