/*
 * Writes invoices into a separate electronic-invoicing SQL Server database, lets an external
 * signer fill in the signing result, and reads that result back. The constructor turns a parameter
 * dictionary into private fields. FirmarFactura then reads any existing row, inserts a generated
 * dataset when none exists, runs the signer through EjecutarFirmador, re-reads the row with
 * ReadFirmaResult and retries once. Other methods report CAE ranges and certificates through a
 * string callback, launch helper executables from the installer folder, and delete or mark rows.
 * The per-instance state shared between calls is the cached CAESXINSTALACION flag and the signer
 * output buffer.
 */
using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Entities;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Data;
using MileLio.Common.Utils;


namespace ZaltaRio
{
    /// <summary>
    /// One instance is bound to one company: its RUT, company ID and connection string are fixed at
    /// construction. The CAE-mode flag and the signer output field are cached on the instance, so
    /// their values carry from one call to the next.
    /// </summary>
    public class IxdeNix : IFirmadorElectronico
    {

        /// <summary>
        /// Holds the result of FirmadorRangoCAEsPorInstalacion. Null means the Parametros table has
        /// not been queried yet; after the first query it holds true or false and is never reset.
        /// </summary>
        private bool? _CAESXINSTALACION = null;

        #region Propiedades y Variables

        /// <summary>
        /// These five counts are the default quantities SolicitarCAES uses when a caller passes 0
        /// for types 101, 111, 102, 112 and 181. After construction each holds a parsed int, which
        /// may be zero or negative.
        /// </summary>
        private int CantidadETicket { get; set; }
        private int CantidadEFactura { get; set; }
        private int CantidadNCeTicket { get; set; }
        private int CantidadNCEfactura { get; set; }
        private int CantidadERemito { get; set; }
        private int IDEmpresaFE { get; set; }
        private string MailEmisor { get; set; }
        /// <summary>
        /// Nonzero after construction. This class passes it only to the dataset generator.
        /// </summary>
        private short CodSucursalDGI { get; set; }
        /// <summary>
        /// After construction this value always ends with ";". It also contains "Timeout", either
        /// from the parameter or from the five-second default appended below.
        /// </summary>
        private string ConnectionString { get; set; }
        /// <summary>
        /// Selects how EjecutarFirmador signs. A blank value means daemon mode. A value containing
        /// ".ASPX" in any case is a URL called over HTTP. Any other value is the path of an
        /// executable.
        /// </summary>
        private string PathFirmador { get; set; }
        /// <summary>
        /// Folder that holds the helper executables for sync, CAE requests and the daemon. The
        /// constructor does not check it; the methods that launch those executables reject a blank
        /// value.
        /// </summary>
        private string PathInstalador { get; set; }
        private string RUTEmpresa { get; set; }
        private bool UsarDemonioFirmador { get; set; }
        private bool EnviarLineasResumidas { get; set; }

        /// <summary>
        /// Collects stdout from the signer executable for error messages and logs. It is an
        /// instance field reset only when FirmarFactura inserts a row, so a call that finds an
        /// existing row adds to whatever text an earlier call left.
        /// </summary>
        private string output = "";
        /// <summary>
        /// Starts true and is not reassigned in this class. It is only passed on to the dataset
        /// generator.
        /// </summary>
        private bool EnviarRedondeoConIVA = true;

        #endregion Propiedades y Variables

        #region Constructores

        /// <summary>
        /// Nueva instanca de IxdeNix
        /// </summary>
        /// <param name="nroRegistroImpositivoEmpresa"></param>
        /// <param name="parametros">
        /// idEmpresaFE,
        /// mailEmisor,
        /// codSucursalDGI,
        /// connectionString eFactura,
        /// pathFirmador eFactura,
        /// useDemonio
        /// </param>
        public IxdeNix(string nroRegistroImpositivoEmpresa, Dictionary<string, object> parametros)
        {
            // Every parameter read is inside this try. A BusinessException passes through
            // unchanged. Any other failure becomes an ErrorDeProgramacionException, such as a
            // missing key, a null value or a value of the wrong runtime type. For example, a
            // string "true" stored for the summarised-lines flag makes the bool unboxing cast
            // throw InvalidCastException, which is wrapped.
            try
            {

                // Stored without checks. It is passed to the dataset generator and used as the
                // first argument when the signing daemon is launched.
                RUTEmpresa = nroRegistroImpositivoEmpresa;

                int idEmpresaFE = 0;
                // An indexer miss throws KeyNotFoundException, which surfaces as
                // ErrorDeProgramacionException; a present but unparsable or zero value gives the
                // friendly error.
                int.TryParse(parametros[ParametrosCodes.FE_ID_EMPRESA]?.ToString() ?? "", out idEmpresaFE);
                if (idEmpresaFE == 0)
                {
                    throw new BusinessException("No se pudo obtener el parámetro IDImpresaFE", ExceptionType.ERROR);
                }
                this.IDEmpresaFE = idEmpresaFE;

                // A direct cast, so a non-string value throws InvalidCastException and reaches the
                // general catch. A null or blank string reaches the friendly error below.
                MailEmisor = (string)parametros[ParametrosCodes.FE_MAIL_EMISOR];
                if (StringUtils.IsNullOrWhiteSpace(MailEmisor))
                {
                    throw new BusinessException("No se pudo obtener el parámetro MailEmisor", ExceptionType.ERROR);
                }

                short codSucursalDGI = 0;
                // A value outside the short range, such as 40000, fails to parse and leaves 0, so
                // it is reported with the same friendly error as a missing value.
                short.TryParse(parametros[ParametrosCodes.FE_COD_SUCURSAL_DGI]?.ToString() ?? "", out codSucursalDGI);
                if (codSucursalDGI == 0)
                {
                    throw new BusinessException("No se pudo obtener el parámetro CodSucursalDGI", ExceptionType.ERROR);
                }
                this.CodSucursalDGI = codSucursalDGI;


                ConnectionString = (string)parametros[ParametrosCodes.FE_CONNECTION_STRING];
                // The semicolon is appended before the blank check, so a blank value becomes ";"
                // and passes the check. A null value throws a NullReferenceException here and is
                // rethrown as ErrorDeProgramacionException.
                if (!ConnectionString.EndsWith(";")) { ConnectionString += ";"; }
                if (StringUtils.IsNullOrWhiteSpace(ConnectionString))
                {
                    throw new BusinessException("No se pudo obtener el parámetro ConnectionString", ExceptionType.ERROR);
                }
                // A five-second connect timeout is added only when no "Timeout" key is present,
                // keeping signing calls from hanging on an unreachable server.
                if (!ConnectionString.Contains("Timeout"))
                {
                    ConnectionString += "Connection Timeout = 5";
                }
                // Unboxing needs an actual boxed bool. A null value throws NullReferenceException,
                // which the general catch wraps.
                EnviarLineasResumidas = (bool)parametros[ParametrosCodes.FE_ENVIAR_DGI_LINEAS_RESUMIDAS];
                PathFirmador = (string)parametros[ParametrosCodes.FE_PATH_FIRMADOR];
                // An empty signer path selects daemon mode, where nothing is launched and the
                // result is just polled.
                UsarDemonioFirmador = StringUtils.IsNullOrWhiteSpace(PathFirmador);

                // Left unchecked here, so construction succeeds without an installer path.
                // EnvioFacturasPendientes and SolicitarCAES reject a blank path when they are
                // called.
                PathInstalador = (string)parametros[ParametrosCodes.FE_PATH_INS_FIRMADOR];

                // Each quantity must parse as an int but may be zero; zero disables the automatic
                // request for that type in SolicitarCAES.
                int t = 0;
                // Parsing accepts any int, including negatives. For example, "-5" is stored and
                // later passed as the requested quantity, because SolicitarCAES skips only zero.
                // Text such as "12a" fails and raises the error.
                if (!int.TryParse(parametros[ParametrosCodes.FE_CAES_A_PEDIR_eTicket]?.ToString() ?? "", out t))
                {
                    throw new BusinessException("No se pudo obtener el parámetro CantidadETicket a solicitar en eFactura", ExceptionType.ERROR);
                }
                CantidadETicket = t;

                int f = 0;
                if (!int.TryParse(parametros[ParametrosCodes.FE_CAES_A_PEDIR_eFActura]?.ToString() ?? "", out f))
                {
                    throw new BusinessException("No se pudo obtener el parámetro CantidadEFactura a solicitar en eFactura", ExceptionType.ERROR);
                }
                CantidadEFactura = f;

                int ntf = 0;
                if (!int.TryParse(parametros[ParametrosCodes.FE_CAES_A_PEDIR_NCeTicket]?.ToString() ?? "", out ntf))
                {
                    throw new BusinessException("No se pudo obtener el parámetro CantidadNCeTicket a solicitar en eFactura", ExceptionType.ERROR);
                }
                CantidadNCeTicket = ntf;

                int n = 0;
                if (!int.TryParse(parametros[ParametrosCodes.FE_CAES_A_PEDIR_NCEfactura]?.ToString() ?? "", out n))
                {
                    throw new BusinessException("No se pudo obtener el parámetro CantidadNCEfactura a solicitar en eFactura", ExceptionType.ERROR);
                }
                CantidadNCEfactura = n;

                int r = 0;
                if (!int.TryParse(parametros[ParametrosCodes.FE_CAES_A_PEDIR_ERemito]?.ToString() ?? "", out r))
                {
                    throw new BusinessException("No se pudo obtener el parámetro CantidadERemito", ExceptionType.ERROR);
                }
                CantidadERemito = r;


            }
            catch (BusinessException be)
            {
                // Caught before the general handler so business messages reach the caller with
                // their own type and text rather than being wrapped.
                throw be;
            }
            catch (Exception ex)
            {
                // Only the message of the original exception is carried over; it is not attached
                // as an inner exception.
                throw new ErrorDeProgramacionException("Error general al obtener los parámetros de facturación Electrónica: " + ex.Message);
            }
        }

        /// <summary>
        /// Delegates to the dataset generator. FirmarFactura uses the date as the signer's date
        /// argument, computing it again before each signer run.
        /// </summary>
        public static DateTime GetFechaAlta(IDocumentoSelectionData documento)
        {

            return EfacturaDataSetGenerator.GetFechaAlta(documento);

        }

        #endregion Constructores

        #region Métodos Públicos

        /// <summary>
        /// Envia las facturas pendientes de envío a eFactura
        /// </summary>
        public void EnvioFacturasPendientes(Action<string> ReplicationStatusCallBack)
        {
            // Checked before the running-process test and before building the path, so an
            // unconfigured branch fails with a business message instead of a file-not-found error
            // from Process.Start.
            if (StringUtils.IsNullOrWhiteSpace(PathInstalador))
            {
                throw new BusinessException("** Sucursal no configurada para Sincronizar Factura **", ExceptionType.ERROR);
            }

            // The executable is located in the installer folder. No WorkingDirectory is set, so
            // the child starts in this process's current directory.
            var aFilePath = "asincronizarcomprobantes.exe";
            var workingDir = Path.Combine(PathInstalador, aFilePath);
            // Refuses to start while any process with this name is running, so a sync started
            // elsewhere blocks this one too.
            if (Process.GetProcessesByName("asincronizarcomprobantes").Length != 0)
            {
                throw new BusinessException("** El proceso de sincronización de comprobantes ya está corriendo. Se ignora la ejecución.**", ExceptionType.ERROR);
            }

            var startInfo = new ProcessStartInfo
            {
                FileName = workingDir,

                UseShellExecute = false,
                RedirectStandardOutput = true,
                CreateNoWindow = true

            };
            var proc = new Process { StartInfo = startInfo };
            // Failures to start the process, such as a missing file, are not caught here and reach
            // the caller as they are.
            proc.Start();
            // Output is relayed line by line while the process runs. The callback may be null, in
            // which case lines are read and dropped so the pipe never fills.
            while (!proc.StandardOutput.EndOfStream)
            {
                var text = proc.StandardOutput.ReadLine();

                if (ReplicationStatusCallBack != null)
                {
                    // The callback runs synchronously on the calling thread, once for each line
                    // the process writes.
                    ReplicationStatusCallBack(text);
                }
            }
            // Waits with no timeout, so this method returns only when the sync executable has
            // ended.
            proc.WaitForExit();

        }

        ///<summary>
        /// retorna el total de facturas pendientes
        /// Opcionalmente ReplicationStatusCallBack con estado de proceso
        ///</summary>
        public int GetCantidadFacturasPendientes(Action<string> ReplicationStatusCallBack, bool mostrarInfoEmpresa)
        {
            if (StringUtils.IsNullOrWhiteSpace(ConnectionString))
            {
                throw new BusinessException("No se pudo obtener el parámetro ConnectionString", ExceptionType.ERROR);
            }


            // Stays 0 when the count query returns no row.
            int cantidadComprobantes = 0;
            using (SqlConnection con = new SqlConnection(this.ConnectionString))
            {
                con.Open();
                SqlCommand sqlCommand = con.CreateCommand();
                // The count includes external documents (FEFacturaEsExterna). The detailed listing
                // further down excludes them, so the number of listed rows can differ from this
                // count even below 100.
                sqlCommand.CommandText =
         @"SELECT COUNT(*) AS cantidadComprobantes
                     FROM  FEFactura where [FEFacturaSincronizada] = 0 AND [FECabEstadoFactura] <> 'ER' AND [EmpresaId] = @ID_EMPRESA";
                sqlCommand.Parameters.AddWithValue("@ID_EMPRESA", this.IDEmpresaFE);
                using (SqlDataReader dr = sqlCommand.ExecuteReader())
                {
                    if (dr.Read())
                    {
                        cantidadComprobantes = Convert.ToInt32(dr["cantidadComprobantes"]);
                    }
                    else if (ReplicationStatusCallBack != null)
                    {
                        ReplicationStatusCallBack("No se pudo obtener la cantidad de comprobantes pendientes para sincronizar");
                    }
                }

                // Company info and the pending list go only to the callback. The list is capped at
                // 100 rows, external documents are excluded, and its errors are swallowed so the
                // count is still returned.
                if (mostrarInfoEmpresa)
                {
                    // Reuses the open connection. The previous reader was disposed by its using
                    // block, so a second command can run on the same connection.
                    SqlCommand sqlCommand2 = con.CreateCommand();
                    sqlCommand2.CommandText =
                        @" SELECT TOP 1 [EmpresaInstalacionID] AS instalacion, [EmpresaNomComercial] AS nombre 
                         FROM  Empresa where [EmpresaId] = @ID_EMPRESA ";
                    sqlCommand2.Parameters.AddWithValue("@ID_EMPRESA", this.IDEmpresaFE);
                    using (SqlDataReader dr = sqlCommand2.ExecuteReader())
                    {
                        if (dr.Read())
                        {
                            // NULL columns become empty strings, and a blank installation ID is
                            // shown as "No disponible" rather than as an empty value.
                            string idInstalacion = dr.IsDBNull(0) ? "" : Convert.ToString(dr[0]);
                            string nomEmpresa = dr.IsDBNull(1) ? "" : Convert.ToString(dr[1]);
                            if (StringUtils.IsNullOrWhiteSpace(idInstalacion)) { idInstalacion = "No disponible"; }
                            if (ReplicationStatusCallBack != null) { ReplicationStatusCallBack("Empresa: " + nomEmpresa); ReplicationStatusCallBack("ID Instalación: " + idInstalacion); }
                        }
                        else if (ReplicationStatusCallBack != null)
                        {
                            ReplicationStatusCallBack(StringUtils.FormatString("**** ATENCIÓN: No está configurada la Empresa {0}", IDEmpresaFE));
                        }
                    }
                    if (ReplicationStatusCallBack != null)
                    {
                        // info de facturas
                        try
                        {
                            // Runs only when a callback is present, because its rows are only
                            // relayed and never counted.
                            SqlCommand sqlCommand3 = con.CreateCommand();
                            sqlCommand3.CommandText =
                            @"SELECT  TOP 100 
                            FEIDDocTipoCFE,FEIDDocSerie,FEIDDocNro,FEFacturaIdUnico
                            FROM  FEFactura where [FEFacturaSincronizada] = 0 AND [FECabEstadoFactura] <> 'ER'  and FEFacturaEsExterna=0 AND [EmpresaId] = @ID_EMPRESA";
                            int tam = 4;
                            sqlCommand3.Parameters.AddWithValue("@ID_EMPRESA", this.IDEmpresaFE);
                            using (SqlDataReader dr = sqlCommand3.ExecuteReader())
                            {
                                while (dr.Read())
                                {
                                    // Four slots match the four selected columns.
                                    var line = new object[tam];
                                    dr.GetValues(line);
                                    // Each row's four values are joined with " | " into one
                                    // callback line, one line per pending document.
                                    ReplicationStatusCallBack(line.Flatten(" | "));
                                }
                            }
                        }
                        catch
                        {
                            // Listing errors are ignored. A debugger, if attached, stops here;
                            // otherwise the method goes on to return the count.
                            if (Debugger.IsAttached)
                            {
                                Debugger.Break();
                            }
                        }
                    }
                }
            }

            return cantidadComprobantes;
        }

        /// <summary>
        /// Firma el comprobante y
        /// retorna los datos del comprobante firmado
        /// </summary>
        /// <param name="documento">Documento a firmar</param>
        public RetornoFirmaFactura FirmarFactura(IDocumentoSelectionData documento)
        {
            // Every exception in the signing flow, business ones included, passes through the
            // catch below, which logs it and may mail support before rethrowing.
            try
            {
                using (SqlConnection connection = new SqlConnection(this.ConnectionString))
                {
                    connection.Open();
                    // First read with deletion on and throw-on-error on. An "ER" row either
                    // qualifies for deletion, giving null so it is inserted again, or raises its
                    // error message here.
                    var retorno = this.ReadFirmaResult(documento.ID, connection, true, true);
                    // Short-circuit for documents already signed. For example, a row in state "AE"
                    // with a hash returns at once and the signer does not run.
                    if (retorno != null && retorno.Estado != EstadoCFE.PENDIENTE_FIRMA && !retorno.CodSeguridad.IsNullOrWhiteSpace())
                    {
                        return retorno;
                    }

                    //Si no esta firmado, se firma 
                    if (retorno == null)//insert
                    {
                        output = "";

                        //Creación del DataSet de la factura en formato eFactura
                        var dataset = EfacturaDataSetGenerator.CreateDataSet
                            (IDEmpresaFE,
                            MailEmisor,
                            CodSucursalDGI,
                            ConnectionString,
                            PathFirmador,
                            PathInstalador,
                            RUTEmpresa,
                            UsarDemonioFirmador,
                            this.EnviarLineasResumidas,
                            this.EnviarRedondeoConIVA,
                            documento);

                        #region Insercion del dataset en la BBDD de eFactura
                        // Five table adapters are attached to the manager and its Connection is
                        // set to the already open connection. UpdateAll therefore writes the
                        // header, details, item codes, sub-discounts and references through the
                        // same connection the result is read from.
                        var facturaTableAdapter = new IxdeNix_DataSetTableAdapters.TableAdapterManager();
                        facturaTableAdapter.FEFacturaTableAdapter = new IxdeNix_DataSetTableAdapters.FEFacturaTableAdapter();
                        facturaTableAdapter.FEDetalleTableAdapter = new IxdeNix_DataSetTableAdapters.FEDetalleTableAdapter();
                        facturaTableAdapter.FEDetalleDETCodItemsTableAdapter = new IxdeNix_DataSetTableAdapters.FEDetalleDETCodItemsTableAdapter();
                        facturaTableAdapter.FEDetalleDetSubDescuentosTableAdapter = new IxdeNix_DataSetTableAdapters.FEDetalleDetSubDescuentosTableAdapter();
                        facturaTableAdapter.FEReferenciaTableAdapter = new IxdeNix_DataSetTableAdapters.FEReferenciaTableAdapter();
                        facturaTableAdapter.Connection = connection;

                        //Update DB
                        facturaTableAdapter.UpdateAll(dataset);

                        #endregion Insercion del dataset en la BBDD de eFactura
                    }

                    EjecutarFirmador(documento.ID, GetFechaAlta(documento));
                    // Re-reads without deleting errored contingency rows, so an error result from
                    // this attempt stays in place. With lanzarExcepcionOnEstadoError true, an "ER"
                    // state throws from inside ReadFirmaResult instead of returning.
                    retorno = this.ReadFirmaResult(documento.ID, connection, false, true);
                    //Si el firmador no actualizó el comprobante, se reintenta
                    if (retorno == null || retorno.Estado == EstadoCFE.PENDIENTE_FIRMA)
                    {
                        if (UsarDemonioFirmador)
                        {
                            // In daemon mode the signing is done by an external process, so this
                            // tries to start the daemon locally and then waits six seconds before
                            // the second read.
                            LevantarDemonioFirmadorSiCorresponde();
                            Thread.Sleep(6000);
                        }
                        // Second and last attempt. In executable mode the signer's output is
                        // appended again to the output field, so the error text can hold both
                        // runs.
                        EjecutarFirmador(documento.ID, GetFechaAlta(documento));
                        retorno = ReadFirmaResult(documento.ID, connection, false, true);
                    }

                    // A row still missing after both attempts gives the "[INSERT]" message with
                    // the captured signer output.
                    if (retorno == null)
                    {
                        throw new BusinessException("Ocurrió un error al invocar el firmador, el comprobante no ha sido firmado [INSERT]. Reintente."
                                                + Environment.NewLine + output, ExceptionType.ERROR);
                    }

                    // Success needs both a security code and a state other than pending. For
                    // example, a row in "FS" with a hash maps to ESPERANDO_RESULTADO and is
                    // returned.
                    if (!retorno.CodSeguridad.IsNullOrWhiteSpace() && retorno.Estado != EstadoCFE.PENDIENTE_FIRMA)
                    {
                        return retorno;
                    }
                    else
                    {
                        // The connection string is parsed only to get the server name for the
                        // message. The hint about the daemon is used in daemon mode, and the
                        // web-service hint in the other modes.
                        var builder = new SqlConnectionStringBuilder(this.ConnectionString);
                        string dataSource = builder.DataSource;
                        // Flags a local database server so the message points the user at this
                        // machine as the place where the daemon must run.
                        if (dataSource.ToUpper().Contains("LOCALHOST"))
                            dataSource = "- ESTE EQUIPO (" + dataSource + ")";

                        throw new BusinessException("Ocurrió un error al invocar el firmador, el comprobante no ha sido firmado. Reintente."
                            + Environment.NewLine + output + Environment.NewLine +
                            (this.UsarDemonioFirmador ? StringUtils.FormatString("Verifique que el Proceso demonio firmador esté ejecutándose en la computadora {0}", dataSource) : "El Web Service de Firma no actualizó el documento"),
                           ExceptionType.ERROR);

                    }
                }
            }
            catch (Exception ex)
            {
                // LogUnhandledException returns a pair. Its first item becomes the mail body
                // argument and its second the subject, which is prefixed with "INFO:".
                var datos = LogHelper.LogUnhandledException(ex, "Error al Firmar");
                if (!ApplicationHelper.EsPCDesarrolloOTesting())
                {
                    MailUtils.SendMailToSupport(datos.Item1, "INFO:" + datos.Item2, true);
                }
                // Logs first and, outside development or testing PCs, mails support, then
                // rethrows. Rethrowing with "throw ex" resets the stack trace to this point.
                throw ex;
            }

        }

        /// <summary>
        /// Retorna el datatable con los caes
        /// </summary>
        /// <returns></returns>
        public DataTable GetCAEs()
        {
            DataTable result = null;

            if (StringUtils.IsNullOrWhiteSpace(ConnectionString))
            {
                throw new BusinessException("No se pudo obtener el parámetro ConnectionString", ExceptionType.ERROR);
            }

            using (SqlConnection con = new SqlConnection(ConnectionString))
            {
                con.Open();
                // Which query runs depends on the cached CAE mode. Both return the columns
                // GetEstadoCAEs reads: CAETCFE, Vencimiento, Solicitados, Restantes and ACTIVO.
                SqlCommand sqlCommand = con.CreateCommand();
                // Both queries compute used-up percentage and an ACTIVO flag: not expired and
                // last-used below the range end. In both queries, a UAS of 0 gives
                // Restantes = end-start+1, for example 1000-1999 leaves 1000.
                if (FirmadorRangoCAEsPorInstalacion())
                {
                    // Per-installation mode joins each range to its assignment and to the company,
                    // so only the sub-ranges assigned to this company's installation ID are
                    // listed. Percentage example: range 1000-1999 with UAS 1499 gives
                    // (1999-1499)/(1999-1000+1)*100 = 50.00. A one-number range, where start
                    // equals end, reports 0.
                    sqlCommand.CommandText =
@"SELECT  
                                        CAEAsign.[CAERucE] 
                                       , CAEAsign.[CAETCFE] 
                                        ,CAEAsign.[CAESerie] 
                                        ,CAEAsign.[CAEInstalacionDNumero] 
                                        ,CAEAsign.[CAEInstalacionHNumero]
                                        ,[CAENA] 
                                        ,[CAEFA] 
                                        ,[CAEFVD] Vencimiento
                                        , CAEAsign.[CAEInstalacionUAS]
                                        ,CAEAsign.[CAEInstalacionHNumero] - CAEAsign.[CAEInstalacionDNumero] +1 Solicitados 
                                        ,case when CAEAsign.[CAEInstalacionUAS] = 0 then CAEAsign.[CAEInstalacionHNumero] - CAEAsign.[CAEInstalacionDNumero]  + 1
                                                else  CAEAsign.[CAEInstalacionHNumero] - CAEAsign.[CAEInstalacionUAS]   
                                                end [Restantes] 
                            " + "       ,case when CONVERT(DECIMAL(16,4),CAEAsign.[CAEInstalacionHNumero]) = CAEAsign.[CAEInstalacionDNumero] " +
                            @"            then 0
                                        else
								convert(decimal(10,2), ( CAEAsign.[CAEInstalacionHNumero]  -   (case when CAEAsign.[CAEInstalacionUAS]=0 then CAEAsign.[CAEInstalacionDNumero] else CAEAsign.[CAEInstalacionUAS] end) ) / (CONVERT(DECIMAL(16,4),CAEAsign.[CAEInstalacionHNumero]) - CAEAsign.[CAEInstalacionDNumero]+1) *100)  
                            end Ptaje_Restante, 
                            DATEDIFF(DAY,GETDATE(),[CAEFVD]) DIAS_PARA_VENCIMIENTO, 
                            (CASE 
                                WHEN DATEDIFF(DAY,GETDATE(),[CAEFVD]) > 0 and (CAEAsign.[CAEInstalacionHNumero] - CAEAsign.[CAEInstalacionUAS]) > 0 
                                    THEN CAST(1 AS BIT) 
                                ELSE CAST(0 AS BIT) 
                            END) as ACTIVO 
                            FROM  [CAES] caes
							INNER JOIN [dbo].[CAESCAESAsign] CAEAsign ON (caes.CAERucE= CAEAsign.CAERucE and caes.CAETCFE=CAEAsign.CAETCFE and caes.CAEDNro=CAEAsign.CAEDNro )
                            inner join empresa on (empresa.EmpresaId=caes.EmpresaId and empresa.EmpresaInstalacionID=CAEAsign.CAEEmpresaInstalacionId)
							WHERE    empresa.[EmpresaId] = @ID_EMPRESA
                                ";
                }
                else
                {
                    // Company-wide mode reads CAES directly with the columns CAEDNro, CAEHNro and
                    // CAEUAS. The installation query exposes its own column names for the range,
                    // so consumers should depend only on the shared computed columns.
                    sqlCommand.CommandText =
"SELECT  [CAERucE] , [CAETCFE] ,[CAESerie] ,[CAEDNro] ,[CAEHNro] ,[CAENA] ,[CAEFA] " +
"                        ,[CAEFVD] Vencimiento, [CAEUAS],\r\n" +
"            [CAEHNro] - [CAEDNro] + 1 Solicitados, \r\n" +
"            case when CAEUAS = 0 then CAEHNro - CAEDNro + 1 \r\n                                                else  CAEHNro - CAEUAS   \r\n                                                end [Restantes], \r\n" +
"            case when CONVERT(DECIMAL(16,4),[CAEHNro]) = CAES.[CAEDNro] \r\n" +
"            then 0\r\n" +
"            else\r\n" +
"            convert(decimal(10,2), ( CAEHNro  -   isnull(CAEUAS,CAES.CAEDNro)) / (CONVERT(DECIMAL(16,4),[CAEHNro]) - CAES.[CAEDNro] +1) *100)  \r\n" +
"            end Ptaje_Restante, \r\n" +
"            DATEDIFF(DAY,GETDATE(),[CAEFVD]) DIAS_PARA_VENCIMIENTO, \r\n" +
"            (CASE \r\n" +
"                WHEN DATEDIFF(DAY,GETDATE(),[CAEFVD]) > 0 and CAEHNro  -  CAEUAS > 0 \r\n" +
"                    THEN CAST(1 AS BIT) \r\n" +
"                ELSE CAST(0 AS BIT) \r\n" +
"            END) as ACTIVO \r\n" +
"                FROM  [CAES] where  [EmpresaId] = @ID_EMPRESA";
                }

                // Both query texts use the same parameter, so it is added once after the branch.
                sqlCommand.Parameters.AddWithValue("@ID_EMPRESA", this.IDEmpresaFE);
                using (SqlDataReader dr = sqlCommand.ExecuteReader())
                {
                    result = new DataTable();
                    // DataTable.Load takes its column types from the reader, so SQL types decide
                    // the CLR types. For example, the ACTIVO bit becomes bool, which GetEstadoCAEs
                    // relies on.
                    result.Load(dr);
                }
                con.Close();
            }
            return result;
        }

        /// <summary>
        /// Retorna el datatable con los certificados electrónicos
        /// </summary>
        /// <returns></returns>
        public DataTable GetCertificadosElectronicos()
        {
            DataTable result = null;

            if (StringUtils.IsNullOrWhiteSpace(ConnectionString))
            {
                throw new BusinessException("No se pudo obtener el parámetro ConnectionString", ExceptionType.ERROR);
            }

            using (SqlConnection con = new SqlConnection(ConnectionString))
            {
                con.Open();
                SqlCommand sqlCommand = con.CreateCommand();
                // Lists only certificates flagged as company certificates and active.
                // Dias_Para_Vencimiento is negative for a certificate that has already expired.
                sqlCommand.CommandText =
                   @"SELECT  EmpresaRazonSocial ,CertificadoSubject AS Nombre, CertificadoSerialNumber AS NroSerie, CertificadoFechaFin AS FchVencimiento, DATEDIFF(DAY, GETDATE(), CertificadoFechaFin)  Dias_Para_Vencimiento 
                        FROM [dbo].[CertificadosElectronicos] Certificados 
                        INNER JOIN [dbo].[Empresa] Empresa ON Certificados.EmpresaId = Empresa.EmpresaId
                        where  Empresa.EmpresaId = @ID_EMPRESA and CertificadoEmpresa=1 and CertificadoActivo=1";
                sqlCommand.Parameters.AddWithValue("@ID_EMPRESA", this.IDEmpresaFE);
                using (SqlDataReader dr = sqlCommand.ExecuteReader())
                {
                    result = new DataTable();
                    result.Load(dr);
                }
                con.Close();
            }
            return result;
        }

        /// <summary>
        /// Retorna el estado de los CAES cargados bool alarma, string mensaje, total, restantes, fecha vencimiento
        /// </summary>
        /// <returns></returns>
        public List<EstadoCAE> GetEstadoCAEs()
        {
            // Inactive ranges are dropped and the rest are summed per CFE type, keeping the latest
            // expiry. Column types must match Field<short>/<int>/<DateTime> exactly or the cast
            // throws.
            DataTable dtCAEs = GetCAEs();
            // A null table would mean the query never produced one. An empty table leads to an
            // empty list rather than null.
            if (dtCAEs == null)
            {
                return null;
            }

            // Worked example: two active type-101 ranges with 1000 requested and 400 remaining,
            // and 500 requested and 500 remaining, give TotalCaes 1500 and cant 900. Vencimiento
            // is the later of the two expiry dates.
            return dtCAEs.AsEnumerable()
                            .Where(x => x.Field<bool>("ACTIVO"))
                            .Select(x => new
                            {
                                TipoCFE = x.Field<short>("CAETCFE"),
                                Solicitados = x.Field<int>("Solicitados"),
                                Restantes = x.Field<int>("Restantes"),
                                Vencimiento = x.Field<DateTime>("Vencimiento")
                            })
                            .ToList()
                            .GroupBy(x => x.TipoCFE)
                            .Select(x =>
                            new EstadoCAE()
                            {
                                TipoCFE = x.Key,
                                TotalCaes = x.Sum(y => y.Solicitados),
                                cant = x.Sum(y => y.Restantes),
                                Vencimiento = x.Max(y => y.Vencimiento)
                            })
                            .ToList();
        }

        /// <summary>
        /// Dispara alerta de caes que vencen o restantes bajos
        /// </summary>
        /// <returns></returns>
        public List<EstadoCAE> MostrarAlertaCAEs(Action<string> ReplicationStatusCallBack)
        {
            // The returned list holds only the alerted entries. It is filled whether or not a
            // callback was given, so callers without a callback can still act on it.
            var AlertCAE = new List<EstadoCAE>();
            var estados = GetEstadoCAEs();

            if (ReplicationStatusCallBack != null)
            {
                // GetEstadoCAEs can return null only if GetCAEs did, which it never does after a
                // successful query.
                if (estados.Any(x => x.alert))
                {
                    ReplicationStatusCallBack("----------ATENCIÓN----------\nLos siguientes CAEs requieren su ATENCIÓN:");
                }
                else
                {
                    ReplicationStatusCallBack("Ninguno de sus CAEs requieren atención");
                }
            }

            // The alert and days-to-expiry values are read from EstadoCAE; this method does not
            // set them.
            foreach (var estado in estados.Where(x => x.alert).ToList())
            {
                // Converts the numeric type code into its text description for the message. The
                // raw code is also printed in parentheses.
                string description = CFEData.ConvertTipoCFECodToDesc((int)estado.TipoCFE);
                // An entry counts as an expiry alert when fewer than 20 days remain; any other
                // alerted entry is reported as low stock.
                if (estado.DiasParaVencimiento < 20)
                {
                    // The null-conditional call is needed here because the loop runs even when no
                    // callback was passed.
                    ReplicationStatusCallBack?.Invoke(string.Format("[VENCIMIENTO] Tipo CFE {0} ({1}) Vencimiento: {2}. ({3} días)", description, estado.TipoCFE, estado.Vencimiento.Date.ToShortDateString(), estado.DiasParaVencimiento));
                    AlertCAE.Add(estado);
                }
                else
                {
                    ReplicationStatusCallBack?.Invoke(string.Format("[POCOS CAES] Tipo CFE {0} ({1}) Restantes: {2}/{3}", description, estado.TipoCFE, estado.cant, estado.TotalCaes));
                    AlertCAE.Add(estado);
                }
            }
            return AlertCAE;
        }

        /// <summary>
        /// Obtiene la fecha más baja de un comprobante (no CFE) pendiente de sincronizar.
        /// </summary>
        /// <returns></returns>
        public DateTime? GetMinFechaComprobanteEFacturaSinSincro()
        {

            if (StringUtils.IsNullOrWhiteSpace(ConnectionString))
            {
                throw new BusinessException("No se pudo obtener el parámetro ConnectionString", ExceptionType.ERROR);
            }

            using (SqlConnection con = new SqlConnection(ConnectionString))
            {
                con.Open();
                SqlCommand sqlCommand = con.CreateCommand();
                // Counts only companies with a non-empty installation ID, and excludes synced and
                // "ER" rows. MIN over no rows yields NULL, which the IsDBNull check turns into a
                // null return.
                sqlCommand.CommandText =
        @"SELECT min(FEFechaAlta) FEFechaAlta
                        FROM  FEFactura 
                        inner join Empresa on Empresa.EmpresaId=FEFactura.EmpresaId
                        where [FEFacturaSincronizada] = 0 AND [FECabEstadoFactura] <> 'ER' AND FEFactura.[EmpresaId] = @ID_EMPRESA
                        and isnull(Empresa.EmpresaInstalacionID,'') <> '' ";
                sqlCommand.Parameters.AddWithValue("@ID_EMPRESA", this.IDEmpresaFE);
                using (SqlDataReader dr = sqlCommand.ExecuteReader())
                {
                    if (dr.Read() && !dr.IsDBNull(0))
                    {
                        return dr.GetDateTime(0);
                    }
                }
            }

            return null;

        }

        /// <summary>
        /// Dispara la alerta de certificados que caducan
        /// </summary>
        public void MostrarAlertaCertificados(Action<string> ReplicationStatusCallBack)
        {

            if (StringUtils.IsNullOrWhiteSpace(ConnectionString))
            {
                throw new BusinessException("No se pudo obtener el parámetro ConnectionString", ExceptionType.ERROR);
            }

            using (SqlConnection con = new SqlConnection(ConnectionString))
            {

                con.Open();
                SqlCommand sqlCommand = con.CreateCommand();
                // Rows come back only when no active company certificate has more than 100 days
                // left; then certificates expiring between 15 days ago and 60 days ahead are
                // listed.
                sqlCommand.CommandText = @"if not exists (
					    Select 1 from [CertificadosElectronicos] 
					    WHERE EmpresaId = @ID_EMPRESA and CertificadoEmpresa=1 and CertificadoActivo=1
					    and DATEDIFF(DAY, GETDATE(), CertificadoFechaFin) > 100 )
					
					 SELECT CertificadoSubject, CertificadoFechaFin, DATEDIFF(DAY, GETDATE(), CertificadoFechaFin) 
                     FROM [dbo].[CertificadosElectronicos] Certificados 
					 INNER JOIN [dbo].[Empresa] Empresa ON Certificados.EmpresaId = Empresa.EmpresaId 
                     WHERE 
					 (DATEDIFF(DAY, GETDATE(), CertificadoFechaFin) between -15 and 60) 
					 and CertificadoEmpresa=1
					 AND Empresa.EmpresaId = @ID_EMPRESA";

                sqlCommand.Parameters.AddWithValue("@ID_EMPRESA", this.IDEmpresaFE);
                // If the existence check finds a certificate with more than 100 days left, no
                // SELECT runs and the reader has no rows. The same happens when no certificate
                // falls in the window. Both cases give the "Ninguno" message.
                using (SqlDataReader dr = sqlCommand.ExecuteReader())
                {
                    if (dr.HasRows)
                    {
                        if (ReplicationStatusCallBack != null)
                        {
                            ReplicationStatusCallBack("----------ATENCIÓN----------\nLos siguientes certificados electrónicos requieren su ATENCIÓN:");
                        }

                        while (dr.Read())
                        {
                            string nombre = dr.IsDBNull(0) ? "No se pudo obtener el nombre" : Convert.ToString(dr[0]);
                            // A NULL day count becomes 0, which is reported as expiring in 0 days.
                            int cantDias = dr.IsDBNull(2) ? 0 : Convert.ToInt32(dr[2]);

                            if (ReplicationStatusCallBack != null)
                            {
                                // A certificate expiring today has 0 days and takes the "vencerá"
                                // wording. Only a negative count takes the "ha vencido" wording.
                                if (cantDias >= 0)
                                {
                                    ReplicationStatusCallBack(string.Format("[VENCIMIENTO] El certificado {0} vencerá dentro de {1} días", nombre, cantDias));
                                }
                                else
                                {
                                    // Days are negative here, so the text shows the negative
                                    // count.
                                    ReplicationStatusCallBack(string.Format("[VENCIMIENTO] El certificado {0} ha vencido hace {1} días", nombre, cantDias));
                                }
                            }
                        }
                    }
                    else
                    {
                        if (ReplicationStatusCallBack != null)
                        {
                            ReplicationStatusCallBack("Ninguno de sus certificados electronicos requieren atención");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Permitir al usuario solicitar los CAES asignados por DGI para su instalación.
        /// Solo disponible en instalación cuyos caes sean por instalación
        /// </summary>
        /// <param name="ruc"></param>
        public void SolicitarCAES(List<Tuple<int, int>> LstTipoCFE, string ruc, Action<string> ReplicationStatusCallBack = null)
        {
            // Error handling depends on the callback. With a callback, any failure, including a
            // business check below, is reported through it and swallowed. Without one, the
            // exception is rethrown to the caller.
            try
            {
                if (string.IsNullOrWhiteSpace(PathInstalador))
                {
                    throw new BusinessException("** Sucursal no configurada para Sincronizar Factura **", ExceptionType.ERROR);
                }

                // The CAE-mode lookup opens its own connection on first use, so a database failure
                // can surface here before any process is launched.
                if (!FirmadorRangoCAEsPorInstalacion())
                {
                    throw new BusinessException("** No se solicitarán CAES. Esta instalación no utiliza Rangos de CAEs por Instalación **", ExceptionType.ERROR);
                }

                //Configuración sucursal
                string idInstalacion = "";
                // Reads the installation ID with a separate short-lived connection. When the
                // company row is missing, the ID stays empty and the check below rejects it.
                using (SqlConnection con = new SqlConnection(ConnectionString))
                {
                    con.Open();
                    SqlCommand sqlCommand2 = con.CreateCommand();
                    sqlCommand2.CommandText = "SELECT EmpresaInstalacionID from Empresa where Empresa.EmpresaId = @ID_EMPRESA";
                    sqlCommand2.Parameters.AddWithValue("@ID_EMPRESA", this.IDEmpresaFE);
                    using (SqlDataReader dr = sqlCommand2.ExecuteReader())
                    {
                        if (dr.Read())
                        {
                            idInstalacion = dr.IsDBNull(0) ? "" : Convert.ToString(dr[0]);
                        }
                    }
                    con.Close();
                }


                if (idInstalacion.IsNullOrWhiteSpace())
                {
                    throw new BusinessException("** Sistema conectado directo al servidor de facturación Electrónica o Falta la configuación de EmpresaInstalacionID en la Tabla EFactura.Empresa.\r\n Si es el servidor, solicite los CAEs directo en la WEB de eFactura **", ExceptionType.ERROR);
                }

                // The request executable is run from the installer folder, and that folder is also
                // its working directory.
                var aFilePath = "aprcsolicitarcaeinstalacion.exe";
                var pathComun = Path.Combine(PathInstalador, aFilePath);

                //Hace un rango de caes por tipo cfe. Si la cantidad de caes es 0 toma default
                foreach (var tipos in LstTipoCFE)
                {
                    // Item1 is the CFE type and Item2 the requested count. For example, (111, 0)
                    // uses CantidadEFactura and (111, 300) uses 300. A type with no default, such
                    // as (124, 0), stays 0 and is skipped.
                    int numeroCAES = tipos.Item2;
                    if (tipos.Item2 == 0)
                    {
                        if (tipos.Item1 == 101) { numeroCAES = CantidadETicket; }
                        else if (tipos.Item1 == 102) { numeroCAES = CantidadNCeTicket; }
                        else if (tipos.Item1 == 111) { numeroCAES = CantidadEFactura; }
                        else if (tipos.Item1 == 112) { numeroCAES = CantidadNCEfactura; }
                        else if (tipos.Item1 == 181) { numeroCAES = CantidadERemito; }
                    }

                    if (numeroCAES != 0)
                    {
                        // Arguments are "ruc type 0 quantity", for example "210000000012 101 0
                        // 500".
                        var argumentos = $"{ruc} {tipos.Item1.ToString()} 0 {numeroCAES.ToString()}";

                        // The running-process check is done before each launch, so a second
                        // concurrent run aborts the remaining types through the catch below.
                        if (Process.GetProcessesByName("aprcsolicitarcaeinstalacion").Length != 0)
                        {
                            throw new BusinessException("** El proceso de  solicitud de CEAS ya está corriendo. Se ignora la ejecución.**", ExceptionType.ERROR);
                        }

                        ProcessStartInfo startInfo = new ProcessStartInfo
                        {
                            FileName = pathComun,
                            UseShellExecute = false,
                            RedirectStandardOutput = true,
                            CreateNoWindow = true,
                            WorkingDirectory = PathInstalador,
                            Arguments = argumentos
                        };


                        // One process is started per type, in list order. Each must finish before
                        // the next type is requested.
                        var proc = new Process { StartInfo = startInfo };
                        string msgInicio = StringUtils.FormatString("Iniciando solicitud de {0} CAEs para el tipo de CFE {1}", numeroCAES, tipos.Item1.ToString());
                        // Logging and the start message are guarded so that a failure in either
                        // does not prevent the launch. The catch also swallows exceptions thrown
                        // by the callback itself.
                        try
                        {
                            LogHelper.LogMessage(msgInicio + (tipos.Item2 == 0 ? " INVOCADO AUTOMÁTICO" : "INVOCADO POR EL USUARIO"));

                            if (ReplicationStatusCallBack != null)
                            {
                                ReplicationStatusCallBack(msgInicio);
                            }


                        }
                        catch { }

                        proc.Start();
                        while (!proc.StandardOutput.EndOfStream)
                        {
                            var text = proc.StandardOutput.ReadLine();

                            if (ReplicationStatusCallBack != null)
                            {
                                ReplicationStatusCallBack(text);
                            }
                        }
                        // Waits with no timeout. "Solicitud ejecutada" is reported when the
                        // process ends, whatever its exit code.
                        proc.WaitForExit();

                        if (ReplicationStatusCallBack != null)
                        {
                            ReplicationStatusCallBack(StringUtils.FormatString("Solicitud ejecutada"));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Only the message text reaches the callback; the exception object is dropped.
                if (ReplicationStatusCallBack != null)
                {
                    if (ReplicationStatusCallBack != null)
                    {
                        ReplicationStatusCallBack(StringUtils.FormatString("Error al solicitar CAES. {0}", e.Message));
                    }
                }
                else
                {
                    throw e;
                }
            }

        }
        #endregion Métodos Públicos

        #region Métodos Privados

        /// <summary>
        /// Everything, including DNS resolution, is inside a try whose catch only logs. A failure
        /// here never stops FirmarFactura, which continues with its wait and retry.
        /// </summary>
        private void LevantarDemonioFirmadorSiCorresponde()
        {
            string pcURL = "";
            try
            {
                if (!UsarDemonioFirmador)
                {
                    return;
                }
                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(this.ConnectionString);
                // The data source from the connection string is treated as the host where the
                // daemon must run. It is kept in pcURL for the log message on failure.
                pcURL = builder.DataSource;

                //Hace resolve pero si es local (primer if) retorna localhost
                IPHostEntry hostEntry = Dns.GetHostEntry(pcURL);
                IPHostEntry ipHostEntry2 = Dns.GetHostEntry("localhost");
                if (hostEntry.HostName.EqualsIgnoreCaseTrimmed(ipHostEntry2.HostName) || pcURL.EqualsIgnoreCaseTrimmed("localhost") || pcURL.EqualsIgnoreCaseTrimmed("127.0.0.1"))
                {
                    //Pregunto si hay servicio corriendo
                    var aFilePath = "agentodoscfe.exe";

                    // The daemon receives the company RUT followed by the fixed value 200.
                    var argumentos = $"{ RUTEmpresa} {200.ToString()}";

                    var pathComun = Path.Combine(PathInstalador, aFilePath);

                    // The daemon is launched only when no process with that name is running. Its
                    // output is not redirected and it is not waited on, so it keeps running after
                    // this method returns.
                    if (Process.GetProcessesByName("agentodoscfe").Length == 0)
                    {
                        ProcessStartInfo startInfo = new ProcessStartInfo
                        {
                            FileName = pathComun,
                            UseShellExecute = false,
                            RedirectStandardOutput = false,
                            CreateNoWindow = true,
                            WorkingDirectory = PathInstalador,
                            Arguments = argumentos
                        };
                        var proc = new Process { StartInfo = startInfo };

                        proc.Start();

                        // Gives the daemon four seconds to appear before checking, and the result
                        // is only logged.
                        Thread.Sleep(4000);

                        LogHelper.LogFacturacionMessage("Iniciando el Demonio Firmador desde mileLio");
                        if (Process.GetProcessesByName("agentodoscfe").Length != 0)
                        {
                            LogHelper.LogFacturacionMessage("Demonio Firmador iniciado con éxito");
                        }
                        else
                        {
                            LogHelper.LogFacturacionMessage("El Demonio Firmador no se pudo iniciar");
                        }

                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.LogFacturacionMessage("Error al iniciar el demonio Firmador  " + e.Message);
                LogHelper.LogFacturacionMessage("              " + e.InnerException?.ToString());
                LogHelper.LogUnhandledException(e, "Error al iniciar el demonio firmador en PC " + pcURL);

            }
        }

        /// <summary>
        /// Runs the signer the way it is configured. In daemon mode nothing is started; it only
        /// sleeps 600 ms so the daemon can pick up the row. A path containing ".ASPX" is called
        /// over HTTP, and any other path is run as an executable.
        /// </summary>
        private void EjecutarFirmador(long idFactura, DateTime fechaAlta)
        {
            try
            {
                // Daemon mode is chosen first, and a blank or null path selected it in the
                // constructor. The ToUpper call below therefore always runs on a non-blank path.
                if (UsarDemonioFirmador)
                {
                    Thread.Sleep(600);
                }
                else if (this.PathFirmador.ToUpper().Contains(".ASPX"))
                {
                    FirmarCFEConAspex(idFactura, fechaAlta);
                }
                else
                {
                    FirmarCFEConExe(idFactura, fechaAlta);
                }

            }
            catch (Exception firmarEx)
            {
                // The catch only rethrows, so exceptions from either signer reach FirmarFactura as
                // they are.
                throw firmarEx;
            }

        }

        /// <summary>
        /// Busca la factura en la BD de eFactura y retorna los datos del retorno del facturador Electrónico
        /// </summary>
        /// <param name="idFactura"></param>
        /// <param name="connection"></param>
        /// <returns></returns>
        private RetornoFirmaFactura ReadFirmaResult(long idFactura, SqlConnection connection, bool borrarFacturaContingenciaError, bool lanzarExcepcionOnEstadoError)
        {
            // Uses the caller's open connection. Matching FECabId, company and the unique ID from
            // GetIdUnico means a row with the same FECabId but a different unique ID is treated as
            // not found.
            SqlCommand sqlCommand = connection.CreateCommand();
            sqlCommand.CommandText = @"SELECT FEIDDocSerie,FEIDDocNro, FECabEstadoFactura, FEError, FEHash,FEQRLink,FECabTmstFirma,FEXMLFirmadoSinSobre,FECAEFVD,FECAEDnro,FECAEHnro,FECAENA,FEIDDocTipoCFE,FEIDDOCIndCobPropia from FEFactura  where FECabId=@ID_FACTURA AND EmpresaId=@ID_EMPRESA and FEFacturaIdUnico = @ID_Unico";
            sqlCommand.Parameters.AddWithValue("@ID_FACTURA", idFactura);
            sqlCommand.Parameters.AddWithValue("@ID_EMPRESA", this.IDEmpresaFE);
            sqlCommand.Parameters.AddWithValue("@ID_Unico", GetIdUnico(idFactura));

            // SingleRow, because only the first matching row is ever read.
            using (SqlDataReader dr = sqlCommand.ExecuteReader(CommandBehavior.SingleRow))
            {
                if (dr.Read())
                {
                    string serie = dr.IsDBNull(0) ? null : dr.GetString(0);
                    // The number is stored as int and returned as its decimal text, or as null
                    // when the column is NULL.
                    string numero = !dr.IsDBNull(1) ? dr.GetInt32(1).ToString() : null;
                    string estado = dr.IsDBNull(2) ? null : dr.GetString(2);
                    string error = dr.IsDBNull(3) ? null : dr.GetString(3);
                    string codSeguridad = dr.IsDBNull(4) ? null : dr.GetString(4);
                    string urlQR = dr.IsDBNull(5) ? null : dr.GetString(5);
                    DateTime? fecha_alta = !dr.IsDBNull(6) ? dr.GetDateTime(6) : default(DateTime?);
                    string xml = dr.IsDBNull(7) ? null : dr.GetString(7);
                    DateTime? cae_vencimiento = !dr.IsDBNull(8) ? dr.GetDateTime(8) : default(DateTime?);
                    int cae_desde = dr.IsDBNull(9) ? 0 : dr.GetInt32(9);
                    int cae_hasta = dr.IsDBNull(10) ? 0 : dr.GetInt32(10);
                    // FECAENA is read as decimal and cast to long, so any fractional part is
                    // dropped.
                    long cae = dr.IsDBNull(11) ? 0L : (long)dr.GetDecimal(11);
                    short tipoCFE = dr.IsDBNull(12) ? (short)0 : dr.GetInt16(12);
                    // NULL type and IndCobPropia read as 0, which does not match any of the
                    // deletion conditions below.
                    short indCobPropia = dr.IsDBNull(13) ? (short)0 : dr.GetInt16(13);

                    // The reader is closed before DeleteFactura can run, because this method and
                    // DeleteFactura use different connections but the caller's connection must not
                    // keep an open reader.
                    dr.Close();

                    error = error ?? "";

                    // "ER" is the only state handled here. Every other state, including the
                    // rejected codes "BE", "BS" and "SL", goes straight to the full result below.
                    if (estado.EqualsIgnoreCase("ER"))
                    {
                        // An "ER" row is deleted and treated as absent (null) only when deletion
                        // is requested and the row is of type greater than 200, of type 181,
                        // flagged with IndCobPropia 1, or failed with "no existe CAE disponible".
                        // The caller then inserts it again.
                        if (borrarFacturaContingenciaError && (tipoCFE > 200 || indCobPropia == 1 || tipoCFE == 181 || error.EqualsIgnoreCaseTrimmed("no existe CAE disponible")))
                        {
                            // The control flag is true, so DeleteFactura first re-reads the row
                            // with its own connection and refuses to delete a row with a security
                            // code unless its state maps to RECHAZADO, which "ER" does.
                            this.DeleteFactura(idFactura, true);
                            return null;
                        }
                        error = error.IsNullOrEmpty() ? "" : error;

                        // Certificate access failures are recognised by these substrings in the
                        // stored error and get setup steps prepended; the original text is kept at
                        // the end.
                        if (error.Contains("CryptoUtils") || error.Contains("Crypto Utils"))
                        {
                            error = "No se encontró el certificado digital; contacte al administrador para verificar que:"
                                    + Environment.NewLine
                                    + "1. El Certificado esté instalado en el Almacen de EQUIPO (Ingresar por MMC)."
                                    + Environment.NewLine
                                    + "2. El grupo 'TODOS' tenga permisos sobre el Certificado (Click derecho Administrar Claves Privadas)."
                                    + Environment.NewLine
                                    + "3. El Certificado no está vencido"
                                    + Environment.NewLine
                                    + error;
                        }
                        // This exact schema-validation text is taken to mean no authorization
                        // number was assigned, so the message asks the user to check availability
                        // for the type.
                        if (error.Contains("El elemento 'http://cfe.dgi.gub.uy:FecVenc' no es válido. El valor '0-00-00'"))
                        {
                            error = StringUtils.FormatString("Ocurrió un error al asignar el CAE al documento. Compruebe que tenga CAEs de tipo {0} disponibles.", tipoCFE)
                                    + Environment.NewLine
                                    + error;
                        }

                        // FirmarFactura passes true here, so an errored row surfaces as a
                        // BusinessException with the possibly expanded error text. DeleteFactura,
                        // GetEstadoFactura and MarcarFacturaParaNoFirmar pass false and get the
                        // state-only result instead.
                        if (lanzarExcepcionOnEstadoError)
                        {

                            throw new BusinessException("Error al Firmar el comprobante. "
                            + error + ". Comuníquese con soporte.", ExceptionType.ERROR);
                        }
                        else
                        {
                            // Without throwing, an errored row returns only its state, leaving
                            // series, number and security code null.
                            return new RetornoFirmaFactura { Estado = ConvertToMileLioEstado(estado) };
                        }
                    }


                    // ConvertToMileLioEstado runs last and throws on an unknown state code, so a
                    // row in an unlisted state raises an error instead of returning.
                    return new RetornoFirmaFactura
                    {
                        Serie = serie,
                        Numero = numero,
                        NumeroAutorizacionCAE = cae,
                        CodSeguridad = codSeguridad,
                        Vencimiento_CAE = cae_vencimiento,
                        Inicio_CAE = cae_desde,
                        Fin_CAE = cae_hasta,
                        Hora_Firmado = fecha_alta,
                        URL_QR = urlQR,
                        XML_GENERADO = xml,
                        TipoCFE = tipoCFE,
                        Estado = ConvertToMileLioEstado(estado)
                    };
                }

                // Null means no row matched this FECabId, company and unique ID. Callers treat
                // that as "not inserted yet".
                return null;
            }
        }

        /// <summary>
        /// Maps database states to EstadoCFE. Null or blank counts as pending. Several codes
        /// collapse into ESPERANDO_RESULTADO or RECHAZADO, and any unlisted code throws, so a new
        /// state written by the signer fails here until it is added.
        /// </summary>
        private EstadoCFE ConvertToMileLioEstado(string estadoCFE)
        {
            if (estadoCFE.IsNullOrWhiteSpace())
            {
                return EstadoCFE.PENDIENTE_FIRMA;
            }

            // Upper-casing and trimming make " ae" map to ACEPTADO, the same as "AE".
            estadoCFE = estadoCFE.ToUpper().Trim();
            switch (estadoCFE)
            {
                case "PF":
                    return EstadoCFE.PENDIENTE_FIRMA;
                case "FS":
                    return EstadoCFE.ESPERANDO_RESULTADO;
                case "PS":
                    return EstadoCFE.ESPERANDO_RESULTADO;
                case "CT":
                    return EstadoCFE.ESPERANDO_RESULTADO;
                case "AE":
                    return EstadoCFE.ACEPTADO;
                case "CE":
                    return EstadoCFE.ESPERANDO_RESULTADO;
                case "BE":
                    return EstadoCFE.RECHAZADO;
                case "BS":
                    return EstadoCFE.RECHAZADO;
                case "ER":
                    return EstadoCFE.RECHAZADO;
                case "SL":
                    return EstadoCFE.RECHAZADO;
                default:
                    throw new ErrorDeProgramacionException(StringUtils.FormatString("Estado {0} no esperado por lo que no se puede covertir a mileLio", estadoCFE));

            }
        }

        /// <summary>
        /// The same unique ID is used to find rows in ReadFirmaResult and to update them in
        /// MarcarFacturaParaNoFirmar, so both agree on which row belongs to a document.
        /// </summary>
        private static string GetIdUnico(long idDocumento)
        {
            return EfacturaDataSetGenerator.GetIdUnico(idDocumento);
        }

        /// <summary>
        /// Matches on the upper-cased name, so "Uruguay" and "URUGUAY" both give "UY". Unknown
        /// names return "99", and a null name throws on ToUpper.
        /// </summary>
        public static string GetCodigoPais(string pais)
        {
            switch (pais.ToUpper())
            {
                case "URUGUAY":
                    return "UY";
                case "ARGENTINA":
                    return "AR";
                // Two names map to the same code.
                case "ESTADOS UNIDOS":
                case "USA":
                    return "US";
                case "CHINA":
                    return "CN";
                case "BRASIL":
                    return "BR";
                case "CANADA":
                    return "CA";
                case "PARAGUAY":
                    return "PY";
                case "ISRAEL":
                    return "IL";
                case "FRANCIA":
                    return "FR";

                default:
                    return "99";
            }
        }

        /// <summary>
        /// Runs the signer executable with arguments "empresa dd/MM/yyyy id", for example "5
        /// 03/07/2024 1234", in the executable's own folder, after making sure its "cbb" subfolder
        /// exists.
        /// </summary>
        private void FirmarCFEConExe(long idFactura, DateTime fechaAlta)
        {
            try
            {
                // The signer runs from its own folder, and the "cbb" subfolder is created there if
                // missing before the process starts.
                var workingDir = new FileInfo(PathFirmador).DirectoryName;
                if (!Directory.Exists(Path.Combine(workingDir, "cbb")))
                {
                    Directory.CreateDirectory(Path.Combine(workingDir, "cbb"));
                }

                // In a .NET custom format the "/" is the current culture's date separator. On a
                // culture whose separator is "-", the argument is written as 03-07-2024.
                var argumentos = $"{IDEmpresaFE} {fechaAlta:dd/MM/yyyy} {idFactura}";

                var startInfo = new ProcessStartInfo
                {
                    FileName = this.PathFirmador,
                    Arguments = argumentos,
                    WorkingDirectory = workingDir,

                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    CreateNoWindow = true

                };

                var proc = new Process { StartInfo = startInfo };
                LogHelper.LogFacturacionMessage("Iniciando llamado a awingenerarcfe.exe");
                // Process.Start failures, such as a missing executable, are caught below and
                // turned into a BusinessException.
                proc.Start();

                // Reads stdout to the end before waiting, so a full output pipe cannot block the
                // child. The collected text goes into the field output, which is reset per insert
                // in FirmarFactura and appended to error messages.
                while (!proc.StandardOutput.EndOfStream)
                {
                    var text = proc.StandardOutput.ReadLine() + Environment.NewLine;
                    output += text;
                }

                //Espero hasta 7s a que termine
                proc.WaitForExit(7000);
                LogHelper.LogFacturacionMessage("Fin llamado a awingenerarcfe.exe");
            }
            catch (Exception ex)
            {
                // The message carries the captured output, so the text the signer printed before
                // failing reaches the user.
                throw new BusinessException(string.Format("Error al Firmar el documento ID:{0}. {1} ", idFactura, ex.Message + Environment.NewLine + output), ExceptionType.ERROR);
            }
            finally
            {
                // Runs on success and failure alike. It logs the whole output field, which can
                // include text from earlier runs on this instance.
                LogHelper.LogMessage("Call Firmador: " + output);
            }
        }

        /// <summary>
        /// Sends a GET of the form "path?empresa,yyyyMMdd,id" with a 15-second timeout. Only
        /// reaching a response matters; the body is closed unread and the result is taken from the
        /// database afterwards.
        /// </summary>
        private void FirmarCFEConAspex(long idFactura, DateTime fechaAlta)
        {
            try
            {

                // The three values are joined with commas in the query string, with the date as
                // yyyyMMdd. For example, company 5, 3 July 2024 and ID 1234 give
                // "?5,20240703,1234".
                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(string.Format("{0}?{1},{2},{3}", this.PathFirmador, this.IDEmpresaFE, fechaAlta.ToString("yyyyMMdd"), idFactura));
                webRequest.Timeout = 15000;

                // GetResponse throws a WebException on a non-success status code or a timeout, so
                // either one becomes the BusinessException below.
                webRequest.GetResponse().GetResponseStream().Close();

            }
            catch (Exception e)
            {

                string msg = string.Format("Error al Firmar el documento ID:{0}. {1} ", idFactura, e.Message);
                // Adds a server hint only when the exception text contains "timed out".
                if (msg.Contains("timed out"))
                {
                    msg += "\n Verifique que el ISS y la App estén corriendo y vuelva a intentar.";
                }

                throw new BusinessException(msg, ExceptionType.ERROR);
            }
        }

        /// <summary>
        /// Maps the document to a CFE type code. A receipt in sales mode is checked before the
        /// general switch; receipts in any other mode throw. A non-empty client tax number selects
        /// the 111/112 (or 211/212) codes, and an empty one selects 101/102 (or 201/202). Returns
        /// without a client-number split always go to the fixed pairs 121/122 and 221/222.
        /// </summary>
        public static short GetTipoCFE(bool isRemito, ModoTipoDocumento TipoDocumentoModo, bool TipoDocumentoEsDevolucion, string NumRegImpositivoCliente, IDocumentoSelectionData docSel = null)
        {
            // Delivery notes are resolved first: 124 in electronic-export mode, 181 in any other
            // mode. Devolution and client number are ignored for them.
            if (isRemito)
            {
                if (TipoDocumentoModo == ModoTipoDocumento.ModoExportacionElectronica)
                {
                    return 124;
                }
                else
                {
                    return 181;
                }
            }

            // With a null docSel this test is false, so callers that pass no document always go
            // through the general switch.
            if (docSel is ReciboSelectionData)
            {
                if (TipoDocumentoModo == ModoTipoDocumento.CFE)

                {
                    if (TipoDocumentoEsDevolucion)
                    {
                        if (!string.IsNullOrEmpty(NumRegImpositivoCliente))
                        {
                            return 112;
                        }
                        else
                        {
                            return 102;
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(NumRegImpositivoCliente))
                        {
                            return 111;
                        }
                        else
                        {
                            return 101;
                        }
                    }
                }
                else
                {
                    throw new ErrorDeProgramacionException("Se intento firmar un recibo con un tipo de documento distinto que CFE");
                }
            }

            switch (TipoDocumentoModo)
            {
                // For example, a sale in CFE mode with any non-empty client tax number gives 111,
                // and one with an empty or null number gives 101.
                case ModoTipoDocumento.CFE:
                    if (!TipoDocumentoEsDevolucion)
                    {
                        if (!string.IsNullOrEmpty(NumRegImpositivoCliente))
                        {
                            return 111;
                        }
                        else
                        {
                            return 101;
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(NumRegImpositivoCliente))
                        {
                            return 112;
                        }
                        else
                        {
                            return 102;
                        }
                    }

                // Contingency mode mirrors CFE mode with the 2xx codes: 211/201 for sales and
                // 212/202 for returns.
                case ModoTipoDocumento.ManualContingencia:
                    if (!TipoDocumentoEsDevolucion)
                    {
                        if (!string.IsNullOrEmpty(NumRegImpositivoCliente))
                        {
                            return 211;
                        }
                        else
                        {
                            return 201;
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(NumRegImpositivoCliente))
                        {
                            return 212;
                        }
                        else
                        {
                            return 202;
                        }
                    }
                case ModoTipoDocumento.ModoExportacionElectronica:
                    if (!TipoDocumentoEsDevolucion)
                    {
                        return 121;
                    }
                    else
                    {
                        return 122;
                    }
                case ModoTipoDocumento.ModoExportacion:
                    if (!TipoDocumentoEsDevolucion)
                    {
                        return 221;
                    }
                    else
                    {
                        return 222;
                    }
                // Any other mode has no CFE type and throws. GetSiguienteNumeroCFE and the dataset
                // path cannot continue without one.
                default:
                    throw new ErrorDeProgramacionException(StringUtils.FormatString("No se entontró el Tipo de CFE para el Modo: {0}", TipoDocumentoModo));
                        
            }

        }

        /// <summary>
        /// The CAESXINSTALACION flag is read once per instance and cached, so changing the
        /// parameter row is not seen until a new instance is created. True means a row with
        /// ParametroValor=1 exists.
        /// </summary>
        public bool FirmadorRangoCAEsPorInstalacion()
        {
            
                if (this._CAESXINSTALACION.HasValue)
                {
                    return this._CAESXINSTALACION.Value;
                }

                // Runs only on the first call per instance. The database result, true or false, is
                // cached before returning.
                using (var con = new SqlConnection(this.ConnectionString))
                {
                    con.Open();
                    SqlCommand sqlCommand = con.CreateCommand();
                    sqlCommand.CommandText = "SELECT 1 FROM Parametros WHERE parametrocode=@Parametro and ParametroValor=1";
                    sqlCommand.Parameters.AddWithValue("@Parametro", "CAESXINSTALACION");
                    using (SqlDataReader dr =sqlCommand.ExecuteReader())
                    {
                        // Read returns true only when at least one matching parameter row exists.
                        // No row caches false.
                        _CAESXINSTALACION = dr.Read();
                    }
                    con.Close();
                }

                return _CAESXINSTALACION.Value;
          
        }

        /// <summary>
        /// Predicts the next number from the earliest range still valid, active and not used up. A
        /// last-used (UAS) value of 0 means none used yet, so the range start is returned;
        /// otherwise it is UAS+1. For example, range 1000-1999 with UAS 1005 gives 1006. This only
        /// reads and reserves nothing. With no range it returns series "CAE NO DISPONIBLE" and
        /// number "0".
        /// </summary>
        public RetornoPrintFactura GetSiguienteNumeroCFE(IFactura factura)
        {
            // The type is computed without a document, so the receipt branch of GetTipoCFE is
            // never taken here.
            var tipoCFE = IxdeNix.GetTipoCFE(false, factura.TipoDocumentoModo, factura.TipoDocumentoEsDevolucion, factura.NumRegImpositivo);

            string SERIE = null;
            long NUMERO = 0;
            using (SqlConnection Connection = new SqlConnection(this.ConnectionString))
            {
                Connection.Open();
                SqlCommand com = Connection.CreateCommand();
                // The two queries alias their columns to the same names (CAESerie, CAEUAS,
                // CAEDNro), so the reader code below works for both modes.
                if (this.FirmadorRangoCAEsPorInstalacion())
                {
                    // Per-installation mode reads the range assigned to this company's
                    // installation ID, joined back to its parent range for the validity dates.
                    com.CommandText = "SELECT TOP 1 CA.CAESerie  ,CA.CAEInstalacionUAS as [CAEUAS] , CA.CAEInstalacionDNumero  as  [CAEDNro]\r\n" +
                        "                      FROM CAESCAESAsign AS CA  \r\n" +
                        "                      inner join [CAES] AS C   ON C.EmpresaId = CA.EmpresaId and C.CAERucE = CA.CAERUCE " +
                        " and C.CAETCFE = CA.CAETCFE and C.CAESerie = CA.CAESerie and C.CAEDnro = CA.CAEDnro\r\n" +
                        "                      inner join Parametros on parametrocode='CAESXINSTALACION' and ParametroValor=1\r\n" +
                        "                      inner join empresa on (empresa.EmpresaId=C.EmpresaId and empresa.EmpresaInstalacionID=CA.CAEEmpresaInstalacionId)\r\n" +
                        "                      where CA.EmpresaId = @ID_EMPRESA AND CA.CAETCFE = @TIPO_CFE AND CA.CAEInstalacionUAS < CA.CAEInstalacionHNumero AND C.CAEFVD > GETDATE() AND C.CAEFA < GETDATE()\r\n" +
                        "                      ORDER BY CA.EmpresaId, CA.CAETCFE, CA.CAEInstalacionDNumero";
                }
                else
                {
                    // Picks the lowest-starting range of this type that is within its validity
                    // dates and not used up. Ordering by start number makes earlier ranges win.
                    com.CommandText = "SELECT TOP 1 [CAESerie]  ,[CAEUAS], [CAEDNro]   \r\n" +
                                    "                      FROM  [CAES] where [EmpresaId] = @ID_EMPRESA AND [CAETCFE] = @TIPO_CFE \r\n" +
                                    "\t                  AND [CAEUAS] < [CAEHNro] AND [CAEFVD] > GETDATE() AND CAEFA < GETDATE()  \r\n" +
                                    "\t                  ORDER BY [CAEDNro]";
                }
                com.Parameters.AddWithValue("@ID_EMPRESA", this.IDEmpresaFE);
                com.Parameters.AddWithValue("@TIPO_CFE", tipoCFE);
                using (SqlDataReader reader = com.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        SERIE = Convert.ToString(reader["CAESerie"]);
                        // Ranges with a NULL last-used value are excluded by the "UAS < end"
                        // condition, because a comparison with NULL is not true. The conversion
                        // here therefore never sees DBNull.
                        NUMERO = Convert.ToInt64(reader["CAEUAS"]);
                        if (NUMERO == 0)
                        {
                            NUMERO = Convert.ToInt64(reader["CAEDNro"]);
                        }
                        else
                        {
                            NUMERO++;
                        }

                        return new RetornoPrintFactura() { Serie = SERIE, Numero = NUMERO.ToString() };
                    }
                    else
                    {
                        // The placeholder series and number "0" are returned instead of throwing,
                        // so callers must check for them.
                        return new RetornoPrintFactura() { Serie = "CAE NO DISPONIBLE", Numero = "0" };
                    }
                }
            }
        }

        /// <summary>
        /// Elimina una factura de efactura.
        /// </summary>
        /// <param name="idFactura"></param>
        public void DeleteFactura(long idFactura, bool controlarFacturaNoFirmada = true)
        {
            try
            {
                using (var connection = new SqlConnection(this.ConnectionString))
                {
                    connection.Open();
                    // With the check off, the row is deleted whatever its signing state.
                    if (controlarFacturaNoFirmada)
                    {
                        // With control on, a row that has a security code is protected unless its
                        // state maps to RECHAZADO.
                        var estado = this.ReadFirmaResult(idFactura, connection, false, false);
                        if (estado != null && !estado.CodSeguridad.IsNullOrWhiteSpace()
                            && estado.Estado != EstadoCFE.RECHAZADO)
                        {
                            throw new BusinessException(StringUtils.FormatString("La factura REF:{0} ya está firmada con código de seguridad {1} por lo que no puede ser eliminada. Comuníquese con soporte", idFactura, estado.CodSeguridad), ExceptionType.ERROR);
                        }
                    }

                    // Child tables are deleted before FEFactura. The rows are matched on FECabId
                    // and company only, without the unique ID that ReadFirmaResult uses.
                    SqlCommand sqlCommand = connection.CreateCommand();
                    sqlCommand.CommandText =
@"BEGIN                                                                                   " +
@"declare @id_Factura bigint=@ID_FACTURA                                                  ;" +
@"declare @id_Empresa bigint=@ID_EMPRESA                                                  ;" +
@"DELETE FROM [dbo].FEMediosPago                              where FECabId=@id_Factura  and EmpresaID= @id_Empresa;" +
@"DELETE FROM [dbo].[FEDetalleDETSubRecargos]                 where FECabId=@id_Factura  and EmpresaID= @id_Empresa;" +
@"DELETE FROM [dbo].[FEDscRcgGlobal] 						 where FECabId=@id_Factura  and EmpresaID= @id_Empresa;" +
@"DELETE FROM dbo.[FEDetalleDetSubDescuentos]				 where FECabId=@id_Factura  and EmpresaID= @id_Empresa;" +
@"DELETE FROM [dbo].[FEDetalleDETRetencPerceps]				 where FECabId=@id_Factura  and EmpresaID= @id_Empresa;" +
@"DELETE FROM [dbo].[FEDetalleDETCodItems]					 where FECabId=@id_Factura  and EmpresaID= @id_Empresa;" +
@"DELETE FROM [dbo].[FEDetalle]								 where FECabId=@id_Factura  and EmpresaID= @id_Empresa;" +
@"DELETE FROM [dbo].[FacturaElectronicaMotivoDeRech]		 where FECabId=@id_Factura  and EmpresaID= @id_Empresa;" +
@"DELETE FROM dbo.[FacturaElectronicaMotivoDeRecE]			 where FECabId=@id_Factura  and EmpresaID= @id_Empresa;" +
@"DELETE FROM [dbo].[FEReferencia]							 where FECabId=@id_Factura  and EmpresaID= @id_Empresa;" +
@"DELETE FROM [dbo].[FETOTRetencPerceps]					 where FECabId=@id_Factura  and EmpresaID= @id_Empresa;" +
@"DELETE FROM [dbo].[FEFactura]								 where FECabId=@id_Factura  and EmpresaID= @id_Empresa;" +
@"END                                                                                     ";
                    sqlCommand.Parameters.AddWithValue("@ID_FACTURA", idFactura);
                    sqlCommand.Parameters.AddWithValue("@ID_EMPRESA", IDEmpresaFE);
                    sqlCommand.ExecuteNonQuery();
                }


            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Busca la factura en BBDD y retorna su estado
        /// </summary>
        /// <param name="idFactura">Id de la factura</param>
        public EstadoCFE? GetEstadoFactura(long idFactura)
        {
            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                connection.Open();
                // Null when no row exists. Because throwing is off, an "ER" row returns RECHAZADO
                // instead of raising its stored error.
                RetornoFirmaFactura result = this.ReadFirmaResult(idFactura, connection, false, false);
                if (result == null)
                    return null;

                return result.Estado;
            }
        }

        /// <summary>
        /// Marcar Como ER
        /// </summary>
        /// <param name="idFactura"></param>
        public void MarcarFacturaParaNoFirmar(long idFactura)
        {
            try
            {
                using (SqlConnection connection = new SqlConnection(this.ConnectionString))
                {
                    connection.Open();

                    RetornoFirmaFactura estado = this.ReadFirmaResult(idFactura, connection, false, false);
                    // PENDIENTE_FIRMA covers a NULL, blank or "PF" state, which are the same
                    // states the UPDATE's WHERE accepts.
                    if (estado != null && estado.Estado == EstadoCFE.PENDIENTE_FIRMA)// No firmada
                    {
                        var sqlCommand = connection.CreateCommand();
                        // "ER" rows are excluded from the pending counts and minimum-date queries
                        // elsewhere in this class.
                        sqlCommand.CommandText = @"UPDATE FEFactura  SET  FECabEstadoFactura='ER', FEError='Eliminada de mileLio'  where (FECabId=@ID_FACTURA AND EmpresaId=@ID_EMPRESA and FEFacturaIdUnico = @ID_Unico)  AND (FECabEstadoFactura is null OR FECabEstadoFactura IN('PF','')) ";
                        sqlCommand.Parameters.AddWithValue("@ID_FACTURA", idFactura);
                        sqlCommand.Parameters.AddWithValue("@ID_EMPRESA", this.IDEmpresaFE);
                        sqlCommand.Parameters.AddWithValue("@ID_Unico", GetIdUnico(idFactura));
                        // The UPDATE re-checks the state in its own WHERE. If the row changed
                        // after the read above, no rows are affected and the BusinessException
                        // below is raised.
                        if (sqlCommand.ExecuteNonQuery() > 0)
                        {
                            LogHelper.LogFacturacionMessage(StringUtils.FormatString("Factura ID: {0} marcada en eFactura para no Firmar", idFactura));
                        }
                        else
                        {
                            throw new BusinessException(StringUtils.FormatString("Error al marcar la Factura ID: {0} en eFactura para no Firmar", idFactura), ExceptionType.ERROR);

                        }
                    }
                    else
                    {
                        throw new BusinessException(StringUtils.FormatString("La factura no está pendiente de firma para Marcar para NO FIRMAR. El estado actual es: {0}", estado != null ? estado.Estado.ToString() : "-NO EXISTE CFE-"), ExceptionType.ERROR);
                    }
                }
            }
            catch (BusinessException)
            {
                // Business errors are rethrown as they are, so only unexpected failures get the
                // "Error grave" wrapper with the original as inner exception.
                throw;
            }
            catch (Exception ex)
            {
                throw new Exception(StringUtils.FormatString("Error grave al marcar factura para NO FIRMAR. {0}", ex.Message), ex);
            }
        }

        /// <summary>
        /// Returns true unconditionally.
        /// </summary>
        public bool ImplementsGetSiguienteNumeroCFE()
        {
            return true;
        }


        public class SerieNumero
        {
            public string Serie { get; set; }
            public long Numero { get; set; }
        }

        #endregion Métodos Privados
    }
}
