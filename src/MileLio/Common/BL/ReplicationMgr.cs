/*
 * Runs merge replication and electronic-invoice synchronization for the current database and
 * reports the state of the last merge session. The constructor gathers everything the replication
 * agent needs: subscriber details from the context connection string and server name, publisher
 * details from configuration values, and publisher credentials from branch or company parameters.
 * InvokeReplicationSyncAgentReplMerge turns those values into a quoted command line, runs
 * REPLMERG.EXE, and streams each output line to an optional callback. SincronizarCFE works through
 * an IFirmadorElectronico to count, send and recount pending invoices and then raise alerts.
 * GetReplMergPath finds the executable once and keeps the path in a static field shared by all
 * instances.
 */
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using MileLio.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Diagnostics;
using MileLio.Entities.Utils;
using MileLio.Commons.Interfaces;
using MileLio.Commons;
using MileLio.Commons.Properties;
using MileLio.Common.Utils;

namespace MileLio.Common.BL
{
    /// <summary>
    /// Built once per sync run; the constructor throws BusinessException when the server name or
    /// either sync parameter is missing, so a constructed instance always has non-empty publisher
    /// credentials.
    /// </summary>
    public class ReplicationMgr: BLManager
    {
        /// <summary>
        /// Read from the PUBLICATION_NAME configuration value and passed as -Publication to the
        /// agent.
        /// </summary>
        string publicationName;
        //Subscriber
        string connectionStr;
        string SubscriberName;
        string SubscriberDbName;
        string SubscriberUserName;
        string SubscriberPassword;
        bool SubscriberIntegratedSecurity;

        //Publisher
        string PublisherName;
        string PublisherDbName;
        string PublisherLogin;
        string PublisherPassword;

        //ReplMerg
        static string ReplMergPath;


        /// <summary>
        /// Fill order matters: subscriber values come from the live connection, publisher location
        /// from database configuration, and publisher login last from parameters, because those
        /// lookups need Context, Empresa and Sucursal from the base class.
        /// </summary>
        public ReplicationMgr(MileLioEntities context, Usuario callerUser, Empresa empresa, Sucursal sucursal) : base(context, callerUser, empresa, sucursal)
        {
            connectionStr = Context.Connection.ConnectionString;
            // Taken from the server itself rather than the connection string, so it matches the
            // name the agent must pass as -Subscriber.
            SubscriberName = Context.GetServerName();
            if (StringUtils.IsNullOrWhiteSpace(SubscriberName))
            {
                throw new BusinessException("Error al Obtener el @@SERVERNAME", ExceptionType.ERROR);
            }
            // Each lookup reads a keyword from the connection string; a keyword that is absent
            // leaves the field empty, which the defaults further down handle for user and
            // password.
            SubscriberDbName = StringUtils.GetItemFromConnectionString(connectionStr, "Initial Catalog");
            SubscriberUserName = StringUtils.GetItemFromConnectionString(connectionStr, "User id");
            SubscriberPassword = StringUtils.GetItemFromConnectionString(connectionStr, "Password");
            string strIntegratedSec = StringUtils.GetItemFromConnectionString(connectionStr, "Integrated Security");
            try
            {
                // An empty or missing Integrated Security value means false, and SSPI means true.
                // Any other value bool.Parse rejects is reported to support and also treated as false.
                SubscriberIntegratedSecurity = !StringUtils.IsNullOrWhiteSpace(strIntegratedSec) && (strIntegratedSec.Trim().Equals("SSPI", StringComparison.OrdinalIgnoreCase) || bool.Parse(strIntegratedSec));
            }
            catch (Exception ex)
            {
                MailUtils.SendMailToSupport("Error al paresear integratedSec en ReplicationMgr. Valor: " + strIntegratedSec + ". Ex: " + ex.Message, "INFO: Error al paresear integratedSec en ReplicationMgr", true);
                SubscriberIntegratedSecurity = false;
            }


            // These values are not checked here; an empty one reaches the agent as a quoted empty
            // argument "".
            publicationName = Context.GetConfigurationDBValue("PUBLICATION_NAME");
            
            PublisherName = Context.GetConfigurationDBValue("PUBLISHER_SERVER_NAME");
            PublisherDbName = Context.GetConfigurationDBValue("PUBLISHER_DB");


                // An empty user or password, as with a connection that uses integrated security,
                // is replaced with "XXX" so the agent's login and password switches always receive
                // a non-empty value.
                if (StringUtils.IsNullOrWhiteSpace(SubscriberUserName))
                {
                    SubscriberUserName = "XXX";
                }
                if (StringUtils.IsNullOrWhiteSpace(SubscriberPassword))
                {
                    SubscriberPassword = "XXX";
                }

               
                ConfiguracionCommonMgr confMgr = new ConfiguracionCommonMgr(Context, CallerUser, Empresa, Sucursal);
                // The parameter owner is the branch when Sucursal is set and the company
                // otherwise, so a branch-level value takes precedence whenever a branch is
                // present.
                ParametroInst userSincParam = confMgr.GetValorParametro((ISTEntity)Sucursal ?? Empresa, ParametrosCodes.USUARIO_SINCRONIZACION, true);
                ParametroInst passwordSincParam = confMgr.GetValorParametro((ISTEntity)Sucursal ?? Empresa, ParametrosCodes.PASSWORD_SINCRONIZACION, true);

                if (userSincParam == null || StringUtils.IsNullOrWhiteSpace(userSincParam.GetString()))
                {
                    throw new BusinessException("No se definió el parámetro USUARIO_SINCRONIZACION en mileLio Manager", Commons.Exceptions.ExceptionType.ERROR);
                }
                if (passwordSincParam == null || StringUtils.IsNullOrWhiteSpace(passwordSincParam.GetString()))
                {
                    throw new BusinessException("No se definió el parámetro PASSWORD_SINCRONIZACION en mileLio Manager", Commons.Exceptions.ExceptionType.ERROR);
                }
                PublisherLogin = userSincParam.GetString();
                PublisherPassword = passwordSincParam.GetString();
        }
        

        /// <summary>
        /// Runs REPLMERG.EXE synchronously and returns only after the process exits; the callback
        /// may be null, and every failure, including a missing executable, is wrapped in
        /// ApplicationException.
        /// </summary>
        public void InvokeReplicationSyncAgentReplMerge(Action<string> ReplicationStatusCallBack, bool outputVervoseLevelComplete)
        {
            if (ReplicationStatusCallBack != null)
            {
                ReplicationStatusCallBack("---------Sincronizando datos mileLio ---------");
            }
            try
            {
                // Fixed agent tuning switches appended after the connection switches as the final
                // placeholder.
                string generalOptions = "-Validate 0 -SubscriptionType 1  -ParallelUploadDownload 1 -LoginTimeOut 15 -QueryTimeOut 40 -DownloadGenerationsPerBatch 400 -UploadGenerationsPerBatch 200 ";
                // Placeholder {3} reuses the publisher name as distributor, and {6}/{7} supply the
                // same sync login and password to both distributor and publisher.
                // SubscriberSecurityMode is 1 only when integrated security was detected, and
                // verbose level is 2 for complete output, otherwise 1.
                string procArgs = String.Format(
                    "-Publication {0} -Publisher {1}  -Subscriber {2}  -Distributor {3}  -PublisherDB {4} -SubscriberDB {5} "
                   + "-DistributorLogin {6} -DistributorPassword {7} -DistributorSecurityMode  0 "
                   + "-PublisherLogin {6} -PublisherPassword {7} -PublisherSecurityMode  0 "
                   + "  -SubscriberLogin {8} -SubscriberPassword {9} -SubscriberSecurityMode  {10} "
                   + "-OutputVerboseLevel {11} {12}", 
                       QuoteArgument(publicationName), QuoteArgument(PublisherName), QuoteArgument(SubscriberName), QuoteArgument(PublisherName), QuoteArgument(PublisherDbName), QuoteArgument(SubscriberDbName),
                       QuoteArgument(PublisherLogin), QuoteArgument(PublisherPassword), QuoteArgument(SubscriberUserName), QuoteArgument(SubscriberPassword), SubscriberIntegratedSecurity ? "1" : "0",
                       outputVervoseLevelComplete ? "2" : "1", generalOptions);

                // Output is redirected and no shell is used, which is required for reading
                // StandardOutput line by line below.
                Process proc = new Process
                {
                    StartInfo = new ProcessStartInfo
                    {
                        FileName = GetReplMergPath(),
                        Arguments = procArgs,
                        UseShellExecute = false,
                        RedirectStandardOutput = true,
                        CreateNoWindow = true
                    }
                };
                proc.Start();
                // Reading until end of stream keeps the redirected pipe drained while the agent
                // runs; WaitForExit is called only after the output is exhausted.
                while (!proc.StandardOutput.EndOfStream)
                {
                    string line = proc.StandardOutput.ReadLine();
                    if (ReplicationStatusCallBack != null)
                    {
                        ReplicationStatusCallBack(line);
                    }
                }
                proc.WaitForExit();
            } catch (Exception ex)
            {
                throw new ApplicationException("La subscripción no pudo ser sincronizada. ", ex);
            }
        }

        /// <summary>
        /// Quotes a value as one argument for the Windows command-line parser. Backslashes are
        /// counted and written only once the next character is known: before a quote they are
        /// doubled plus one escaping backslash, before the closing quote they are doubled,
        /// elsewhere they stay as is. Example: a\"b gives "a\\\"b", and C:\dir\ gives "C:\dir\\".
        /// </summary>
        private static string QuoteArgument(string value)
        {
            // Null becomes an empty quoted argument so the switch still has a value and positions
            // are not shifted.
            if (value == null)
            {
                return "\"\"";
            }
            StringBuilder sb = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char ch in value)
            {
                if (ch == '\\')
                {
                    backslashes++;
                    continue;
                }
                if (ch == '"')
                {
                    sb.Append('\\', backslashes * 2 + 1);
                    sb.Append('"');
                }
                else
                {
                    sb.Append('\\', backslashes);
                    sb.Append(ch);
                }
                backslashes = 0;
            }
            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }


        /// <summary>
        /// Counts pending invoices, sends them, recounts, and reports the difference, then shows
        /// certificate and CAE alerts. Only a failure in EnvioFacturasPendientes, or a null
        /// firmador reaching it, escapes as ApplicationException; counting and alert errors are
        /// reported or ignored.
        /// </summary>
        public void SincronizarCFE(Action<string> ReplicationStatusCallBack, IFirmadorElectronico firmador)
        {
            try
            {
                if (ReplicationStatusCallBack != null)
                {
                    ReplicationStatusCallBack("---------Sincronizando Comprobantes FACTURACION Electrónica---------");
                }
                
                // Stays 0 when the first count throws, so the figure reported after sending is
                // then computed against 0.
                int totalCantPendientes = 0;
                try
                {
                    // The boolean argument is true for this first count and false for the recount
                    // below.
                    totalCantPendientes = firmador.GetCantidadFacturasPendientes(ReplicationStatusCallBack, true);
                    if (ReplicationStatusCallBack != null)
                    {
                        ReplicationStatusCallBack("Comprobantes pendientes para sincronización: " + totalCantPendientes.ToString());
                    }
                } catch (Exception ex)
                {
                    if (ReplicationStatusCallBack != null)
                    {
                        ReplicationStatusCallBack("**** No se pudo obtener la cantidad de comprobantes pendientes para sincronizar **** ");
                        ReplicationStatusCallBack("        " + ex.Message);
                    }
                }
                firmador.EnvioFacturasPendientes(ReplicationStatusCallBack);
                try
                {
                    int cantPendientes = firmador.GetCantidadFacturasPendientes(ReplicationStatusCallBack, false);
                    // Example: 10 pending before and 3 after sending reports 7 synchronized.
                    int cantSincronizadas = ( totalCantPendientes - cantPendientes);
                    if (ReplicationStatusCallBack != null)
                    {
                        ReplicationStatusCallBack("Comprobantes sinronizados: " + cantSincronizadas.ToString());
                    }
                    firmador.MostrarAlertaCertificados(ReplicationStatusCallBack);
                    List<EstadoCAE> estadosCAE = firmador.MostrarAlertaCAEs(ReplicationStatusCallBack);
                    // New CAE ranges are requested only when alerts returned a list and the signer
                    // manages CAE ranges per installation; each CAE status becomes a pair of its
                    // TipoCFE as int and 0.
                    if (estadosCAE != null && firmador.FirmadorRangoCAEsPorInstalacion())
                    {
                        firmador.SolicitarCAES(estadosCAE.Select(x => new Tuple<int, int>((int)x.TipoCFE, 0)).ToList(), Empresa.NroRegImpositivo, ReplicationStatusCallBack);
                    }
                } catch (Exception)
                {
                    //Si tiró para la alerta de cantida o de certificado lo ignoramos
                    //simplemente no lo mostramos
                }
            } catch (Exception ex)
            {
                throw new ApplicationException("No se ha podido sincronizar con el servidor de Facturación Electrónica. ", ex);
            } 
        }

        /// <summary>
        /// Reads the first row of sysmergesubscriptions matching recgen null and Status 1; throws
        /// BusinessException when no row matches.
        /// </summary>
        public MyMergeSessionStatus GetLastMergeSessionStatus()
        {
            // The CASE maps last_sync_status to a readable text; codes outside 0 to 6 give a null
            // description.
            string query = @"
             SELECT TOP 1      [last_sync_date]      ,[last_sync_status]      ,[last_sync_summary] , 
            case last_sync_status 
            when 0 then 'All jobs are waiting to start.'
            when 1 then 'One or more jobs are starting.'
            when 2 then 'All jobs have executed successfully.'
            when 3 then 'At least one job is executing.'
            when 4 then 'All jobs are scheduled and idle.'
            when 5 then 'At least one job is attempting to execute after a previous failure.'
            when 6 then 'At least one job has failed to execute successfully.'
            end last_sync_status_desc
            FROM sysmergesubscriptions where recgen is null and Status=1";
            DataTable dtbl = Context.ExecuteQuery(query);
            if (dtbl.Rows.Count < 1)
            {
                throw new BusinessException("No hay información de la subscripción", ExceptionType.ERROR);
            }
            DataRow row = dtbl.Rows[0];

            // The as casts turn DBNull columns into null, so any property can be null even when a
            // row exists.
            return new MyMergeSessionStatus { LastSyncDate = row ["last_sync_date"] as DateTime?, LastSyncStatus = row ["last_sync_status"] as int?, LastSyncSummary = row["last_sync_summary"] as string
            , LastSyncStatusDesc = row ["last_sync_status_desc"] as string};
        }

        /// <summary>
        /// Returns the cached path when already found; otherwise probes the candidates in order and
        /// stores the first existing one in the static field for later calls.
        /// </summary>
        private static string GetReplMergPath()
        {
            if (!StringUtils.IsNullOrWhiteSpace(ReplMergPath))
            {
                return ReplMergPath;
            }
            // Ordered from the highest numbered version folder to the lowest, each under English
            // and Spanish Program Files folders, in both 64-bit and x86 forms, so the newest
            // installed agent wins.
            string[] replMergs = 
            {
                @"C:\Program Files (x86)\Microsoft SQL Server\150\COM\REPLMERG.EXE",
                @"C:\Program Files\Microsoft SQL Server\150\COM\REPLMERG.EXE",
                @"C:\Archivos de Programa\Microsoft SQL Server\150\COM\REPLMERG.EXE",
                @"C:\Archivos de Programa (x86)\Microsoft SQL Server\150\COM\REPLMERG.EXE"
                ,@"C:\Program Files (x86)\Microsoft SQL Server\140\COM\REPLMERG.EXE",
                @"C:\Program Files\Microsoft SQL Server\140\COM\REPLMERG.EXE",
                @"C:\Archivos de Programa\Microsoft SQL Server\140\COM\REPLMERG.EXE",
                @"C:\Archivos de Programa (x86)\Microsoft SQL Server\140\COM\REPLMERG.EXE"
                ,@"C:\Program Files (x86)\Microsoft SQL Server\130\COM\REPLMERG.EXE",
                @"C:\Program Files\Microsoft SQL Server\130\COM\REPLMERG.EXE",
                @"C:\Archivos de Programa\Microsoft SQL Server\130\COM\REPLMERG.EXE",
                @"C:\Archivos de Programa (x86)\Microsoft SQL Server\130\COM\REPLMERG.EXE"
                ,@"C:\Program Files (x86)\Microsoft SQL Server\120\COM\REPLMERG.EXE",
                @"C:\Program Files\Microsoft SQL Server\120\COM\REPLMERG.EXE",
                @"C:\Archivos de Programa\Microsoft SQL Server\120\COM\REPLMERG.EXE",
                @"C:\Archivos de Programa (x86)\Microsoft SQL Server\120\COM\REPLMERG.EXE"
                ,@"C:\Program Files (x86)\Microsoft SQL Server\110\COM\REPLMERG.EXE",
                @"C:\Program Files\Microsoft SQL Server\110\COM\REPLMERG.EXE",
                @"C:\Archivos de Programa\Microsoft SQL Server\110\COM\REPLMERG.EXE",
                @"C:\Archivos de Programa (x86)\Microsoft SQL Server\110\COM\REPLMERG.EXE",
                @"C:\Program Files (x86)\Microsoft SQL Server\100\COM\REPLMERG.EXE",
                @"C:\Program Files\Microsoft SQL Server\100\COM\REPLMERG.EXE",
                @"C:\Archivos de Programa\Microsoft SQL Server\100\COM\REPLMERG.EXE",
                @"C:\Archivos de Programa (x86)\Microsoft SQL Server\100\COM\REPLMERG.EXE"

            };
            for (int i = 0; i < replMergs.Length; i++)
            {
                if (File.Exists(replMergs[i]))
                {
                    ReplMergPath = replMergs[i];
                    break;
                }

            }
            // ReplMergPath can only still be null here if no candidate exists; in that case
            // nothing is cached and the next call searches again.
            if (ReplMergPath == null)
            {
                throw new BusinessException("No se encontró la ruta de REPLMERG.EXE", ExceptionType.ERROR);
            }
            return ReplMergPath;

        }
            
          
    }

    /// <summary>
    /// Plain result holder filled by GetLastMergeSessionStatus.
    /// </summary>
    public class MyMergeSessionStatus
    {
        public string LastSyncSummary { get; set; }
        /// <summary>
        /// Raw status code from the subscription row, with its readable form in LastSyncStatusDesc.
        /// </summary>
        public int? LastSyncStatus { get; set; }
        public DateTime? LastSyncDate { get; set; }
        public string LastSyncStatusDesc { get; set; }
    }
}
