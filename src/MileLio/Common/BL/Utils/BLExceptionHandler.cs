/*
 * Turns exceptions coming from the data layer into exceptions for callers, logging along the way,
 * and returns them instead of throwing. Every public overload feeds HandleExceptionPrivate. It
 * runs ordered checks: known connection failure texts, optimistic concurrency, existing business
 * exceptions, then SQL Server errors found in the inner exception, and finally a generic wrap. The
 * first check that matches decides the result, so the order sets the precedence.
 */
using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using System;
using System.Data;
using System.Data.Entity.Core;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace MileLio.Common.BL.Utils
{
    public class BLExceptionHandler
    {
        public static Exception HandleException(Exception ex)
        {
            return HandleExceptionPrivate(ex, null, null, null);
        }

        public static Exception HandleExceptionInfo(Exception ex, string additionalInfo)
        {
            return HandleExceptionPrivate(ex, null, null, additionalInfo);
        }
        public static Exception HandleException(Exception ex, ISTEntity entity)
        {
            return HandleExceptionPrivate(ex, entity, null, null);
        }

        public static Exception HandleException(Exception ex, string entityTypeName)
        {
            // The string here is an entity type name, not extra information. To attach additional
            // info, use HandleExceptionInfo.
            return HandleExceptionPrivate(ex, null, entityTypeName);
        }


        private static Exception HandleExceptionPrivate(Exception ex, ISTEntity entity = null, string entityTypeName = null, string additionalInfo = null)
        {
            // A blank or missing info string adds nothing to any message built below.
            string infoAdicional = string.IsNullOrWhiteSpace(additionalInfo) ? "" : "\nAdditional Info: " + additionalInfo;

            //Para no enviar mails por los que no pude hacer nada
            if (ex.Message != null &&
                (ex.Message.Contains("A network-related or instance-specific error") ||
                ex.Message.Contains("Calling 'Read' when the data reader is closed") ||
                ex.Message.Contains("A transport-level error has occurred") ||
                ex.Message.Contains("The underlying provider failed on Open") ||
                ex.Message.Contains("The results, if any, should be discarded") ||
                ex.Message.Contains("ExecuteReader requires an open and available Connection")))
            {
                return new BusinessException(ExceptionsMsgs.DataBase_Error + infoAdicional, ex, ExceptionType.ERROR_TECNICO);
            }
            if (ex.InnerException != null && ex.InnerException.Message != null &&
                (ex.InnerException.Message.Contains("A network-related or instance-specific error") ||
                ex.InnerException.Message.Contains("Calling 'Read' when the data reader is closed") ||
                ex.InnerException.Message.Contains("A transport-level error has occurred") ||
                ex.InnerException.Message.Contains("The underlying provider failed on Open") ||
                ex.InnerException.Message.Contains("The results, if any, should be discarded") ||
                ex.InnerException.Message.Contains("ExecuteReader requires an open and available Connection")))
            {
                return new BusinessException(ExceptionsMsgs.DataBase_Error + infoAdicional, ex, ExceptionType.ERROR_TECNICO);
            }

            if (ex is OptimisticConcurrencyException)
            {
                // Only the most specific context available is used. The wrapped exception then
                // goes through the remaining checks as ex.
                if (entity != null)
                    ex = new ConcurrencyException(entity, ex);
                else if (entityTypeName != null)
                    ex = new ConcurrencyException(entityTypeName, ex);
                else
                    ex = new ConcurrencyException(ex);
            }

            // Existing business exceptions, at the top level or one level down, are logged and
            // returned as they are, without the info text added.
            if (ex is BusinessException)
            {
                LogHelper.LogBusinesException(ex as BusinessException, additionalInfo);
                return ex;
            }

            if (ex.InnerException != null && ex.InnerException is BusinessException)
            {
                LogHelper.LogBusinesException(ex.InnerException as BusinessException, additionalInfo);
                return ex.InnerException;
            }

            if (ex.InnerException != null && ex.InnerException is SqlException)
            {
                SqlException sqlEx;
                sqlEx = ex.InnerException as SqlException;

                // The code labels 8152 as a range or length overflow and 2627 as a unique-key
                // violation. Each becomes a technical business error with a resource message.
                if (sqlEx.Number == 8152) //Error de rango, de una columna o número sobrepasado
                    return new BusinessException(ExceptionsMsgs.SQLException_ValueTooLong + infoAdicional, sqlEx, ExceptionType.ERROR_TECNICO);

                if (sqlEx.Number == 2627) //Error de RestricciónUnicaException
                    return new BusinessException(string.Format(ExceptionsMsgs.SQLException_UniqueKeyDuplicated, sqlEx.Message) + infoAdicional, sqlEx, ExceptionType.ERROR_TECNICO);

                // Severity 16, or a number strictly between 60000 and 61000, passes the server's
                // own message through, with the trigger-abort sentence removed.
                if (sqlEx.Class == 16 || (sqlEx.Number > 60000 && sqlEx.Number < 61000)) //esto es un error del tipo RAISEERROR o un THROW de MSSQL    
                    return new BusinessException(sqlEx.Message.Replace("The transaction ended in the trigger. The batch has been aborted.", "") + infoAdicional, sqlEx, ExceptionType.ERROR_TECNICO);

                //The DELETE statement conflicted with the REFERENCE constraint "FK_DatoExtra_TipoEntidad".
                if (sqlEx.Number == 547 && sqlEx.Message.Contains("DELETE"))
                {
                    var logInfo = LogHelper.LogUnhandledException(ex);
                    if (!ApplicationHelper.EsPCDesarrollo())
                    {
                        Common.Utils.MailUtils.SendMailToSupport(logInfo.Item1, logInfo.Item2 + " INFO MAIL", true);
                    }
                    return new BusinessException("Error al intentar eliminar la entidad " + infoAdicional, sqlEx, ExceptionType.ERROR_TECNICO);
                }

                // Matching is on the exact text "Timeout", which is case-sensitive.
                if (sqlEx.Message.Contains("Timeout"))
                {
                    LogHelper.LogUnhandledException(ex, additionalInfo);

                    return new TimeOutException(sqlEx, infoAdicional);
                }

                // Any other SQL error is returned as the raw inner SqlException, without logging.
                return sqlEx;
            }
            
            // Anything else is logged, then wrapped in a plain Exception that keeps the original
            // as its inner exception.
            LogHelper.LogUnhandledException(ex, additionalInfo);
                
            return new Exception(ex.Message + infoAdicional, ex);
        }
    }
}
