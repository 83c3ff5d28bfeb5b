/*
 * Runs business operations for the current company, branch and POS, each in its own data context
 * that is disposed when the call ends. Most methods create a context, hand the work to a manager
 * object or change entities directly, and call SaveChanges. Any exception is passed to
 * BLExceptionHandler.HandleException, and whatever that returns is thrown. The CAE methods bypass
 * the entity model and send parameterized SQL to a separate electronic-invoicing database, whose
 * connection string and company ID come from GetEFacturaConnectionString. AutogenerarCAEs reads
 * ranges already used by this branch's documents and passes each one to SaveCAE, and SaveRecibos
 * wraps a whole batch of receipts in one transaction.
 */
using MileLio.Commons;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Common;
using MileLio.Common.BL;
using MileLio.Common.BL.Utils;
using MileLio.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity.Core.Objects;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using System.Transactions;

namespace MileLio.Branch.BL
{
	public partial class BranchFacade : CommonFacade
	{	
		/// <summary>
		/// Delegates to DocumentoMgr, built with the current user, branch and POS. Whatever the
		/// manager changes reaches the database only through the SaveChanges that follows, so an
		/// exception from the manager skips the save.
		/// </summary>
		public void CambioLibreta(EntityID<FormularioNumerador> form, string serie, long numero)
		{
			try
			{
				using (var ctx = CreateNewContext())
				{
					var fMgr = new DocumentoMgr(ctx, CallerUser, Sucursal, Pos);                    
					fMgr.CambioLibreta(form, serie, numero);
					ctx.SaveChanges();
				}
			}	
			catch(Exception ex)
			{
				throw BLExceptionHandler.HandleException(ex);
			}		
		}

		/// <summary>
		/// Runs the billing manager's print test without calling SaveChanges, so any entity change
		/// it makes is dropped when the context is disposed.
		/// </summary>
		public void PrintTest()
		{
			try
			{
				using (var ctx = CreateNewContext())
				{
					var fMgr = new FacturacionMgr(ctx, CallerUser, Sucursal, Pos);
					fMgr.PrintTest();
				}
			}
			catch(Exception ex)
			{
				throw BLExceptionHandler.HandleException(ex);
			}		
		}	
		/// <summary>
		/// Builds a payment client from POS parameters for the given key. The comparisons are exact
		/// and case-sensitive, and a key matching neither branch returns null instead of throwing.
		/// </summary>
		public InterfacePagos GetApiPagos(string apiPagos)
		{
			try
			{
                if (apiPagos.Equals("MERCADOPAGO_API"))
                {
                    ApiPagosParams param = new ApiPagosParams();

                    var tokenMP = GetValorParametro(Pos, ParametrosCodes.MERCADOPAGO_TOKEN).GetString();

                    param.CustomParams = new Dictionary<string, object>();
                    param.CustomParams.Add("tokenMP", tokenMP);
                    // The user ID is whatever follows the last dash of the token. For example,
                    // "abc-def-42" gives "42", and a token with no dash gives the whole token.
                    param.CustomParams.Add("user_idMP", tokenMP.Split('-').Last());

                    param.CustomParams.Add("external_idMP", GetValorParametro(Pos, ParametrosCodes.MERCADOPAGO_IDCAJA).GetString());
                    // The reference joins the branch ID with DateTime.Now.ToString(), so its text
                    // follows the current culture's date format and differs on each call.
                    param.CustomParams.Add("external_referenceMP", $"id-suc:{Sucursal.ID}-{DateTime.Now.ToString()}");


                    param.CustomParams.Add("titleMP", $"Compra {Empresa.Nombre} - {Sucursal.Nombre}");
                    param.CustomParams.Add("descriptionMP", $"Compra {Empresa.Nombre} - {Sucursal.Nombre}");
                    // The picture URL is sent as an empty string.
                    param.CustomParams.Add("picture_urlMP", "");

                    return new Commons.Interfaces.MercadoPago(param);
                }

                // Both keys fill the same five POS parameters. Only the returned class differs:
                // CalroFen for the QR key and CalroFenVales for the other.
                if (apiPagos.Equals("CALROFEN_QR") || apiPagos.Equals("CALROFEN_VALES"))
                {
                    ApiPagosParams param = new ApiPagosParams();

                    param.CustomParams = new Dictionary<string, object>();
                    param.CustomParams.Add("caja", GetValorParametro(Pos, ParametrosCodes.CALROFEN_CAJA).GetString());
                    param.CustomParams.Add("assertion", GetValorParametro(Pos, ParametrosCodes.CALROFEN_ASSERTION).GetString());
                    param.CustomParams.Add("santanderClienteId", GetValorParametro(Pos, ParametrosCodes.CALROFEN_CLIENTID).GetString());
                    param.CustomParams.Add("URL", GetValorParametro(Pos, ParametrosCodes.CALROFEN_URL).GetString());
                    param.CustomParams.Add("URL_AZURE_B2C", GetValorParametro(Pos, ParametrosCodes.CALROFEN_URL_B2C).GetString());

                    if (apiPagos.Equals("CALROFEN_QR"))
                        return new CalroFen(param);

                    return new CalroFenVales(param);
                }

                return null;
            }
            catch (Exception ex)
			{
				throw BLExceptionHandler.HandleException(ex);
			}		
		}


		/// <summary>
		/// Returns true when the number is already recorded for that bank, either as a received or
		/// as an issued cheque.
		/// </summary>
		public bool CheckCheque(string numeroCheeque, long idBanco)
		{
			try
			{
				using (var ctx = CreateNewContext())
                {
                    // Received cheques are matched on the text, and issued cheques, whose numbers
                    // are numeric, on the parsed value when the number parses.
                    bool numerico = long.TryParse(numeroCheeque, out long chequeNumero);
                    // The || short-circuits, so the issued-cheque query runs only when no received
                    // cheque matched and the text parsed. For example, "00123" also checks issued
                    // number 123, while "12A" checks received cheques only.
                    return ctx.ChequesRecibidosSet
                        .Where(x => x.ChequeNumero == numeroCheeque && x.ChequeIDBanco == idBanco).Any()
                        || numerico && ctx.ChequeEmitidoSet
                        .Where(x => x.Numero == chequeNumero && x.IDBanco == idBanco).Any();
                }
			}	
			catch(Exception ex)
			{
				throw BLExceptionHandler.HandleException(ex);
			}	
		}

			
		/// <summary>
		/// Delegates to ConfiguracionCommonMgr with the current POS ID and the given parameter
		/// code, and returns the manager's list.
		/// </summary>
		public List<FormularioNumerador> GetFormulariosDeDocumentosPOS(string codigoValorParam)
		{
			try
			{
				using (var ctx = CreateNewContext())
				{
                    var commonMgr = new ConfiguracionCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    return commonMgr.GetFormulariosDeDocumentosPOS(Pos.GetEntityID(), codigoValorParam);
				}
			}	
			catch(Exception ex)
			{
				throw BLExceptionHandler.HandleException(ex);
			}
		}

		public List<DepositoSelectionData> GetAllDepositosSucursal()
		{
			try
			{
				using (var ctx = CreateNewContext())
				{
                    var commonMgr = new SucursalCommonMgr(ctx, CallerUser, Empresa, Sucursal);
					return commonMgr.GetAllDepositos(Sucursal.GetEntityID());
				}
			}	
			catch(Exception ex)
			{
				throw BLExceptionHandler.HandleException(ex);
			}
		}
		
		/// <summary>
		/// Gets its context from GetContext(qHelper) instead of creating one. The finally block
		/// passes that context to DisposeIfNeeded on both success and failure, leaving the choice
		/// of disposing to that helper.
		/// </summary>
		public List<Moneda> GetMonedasHabilitadasSucursal(QueryHelper qHelper)
		{
			MileLioEntities ctx = GetContext(qHelper);
			try
			{
				var facturacionMgr = new FacturacionMgr(ctx, CallerUser, Sucursal, Pos);
				return facturacionMgr.GetMonedasHabilitadasSucursal();
			}
			catch(Exception ex)
			{
				throw BLExceptionHandler.HandleException(ex);
			}		
			finally
			{
				DisposeIfNeeded(qHelper, ctx);
			}
		}

		/// <summary>
		/// Stores cierresZPendiente as the MemoriaFiscalDisponible of the POS with that ID, and
		/// throws EntityNotFoundException when no POS matches.
		/// </summary>
		public void ActualizarMemoriaFiscalDisponible(long idPos, int cierresZPendiente)
		{
			try
			{
				using (var ctx = CreateNewContext())
				{
					POS pos = ctx.EmptyPOSSet.FirstOrDefault(x => x.IDPOS == idPos);
					if (pos == null)
					{
						throw new EntityNotFoundException(typeof(POS), idPos);
					}
					// Skipping equal values avoids a save when nothing changed. StartTracking has
					// to run before the assignment so the change is recorded for ApplyChanges to
					// attach.
					if (pos.MemoriaFiscalDisponible != cierresZPendiente)
					{
						pos.StartTracking();
						pos.MemoriaFiscalDisponible = cierresZPendiente;

						ctx.ApplyChanges(pos);
						ctx.SaveChanges();
					}
				}
			}
			catch(Exception ex)
			{
				throw BLExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// Overwrites the client's tax number and company name unconditionally. The address is
		/// written only into a street that is null, empty or whitespace, so an existing street is
		/// kept.
		/// </summary>
		public void SetDatosEmpresaACliente(EntityID<Cliente> idCliente, string numeroRegImpositivo, string nombreEmpresa, string direccion)
		{
			try
			{
				using (var ctx = CreateNewContext())
				{
					var c = ctx.EmptyClienteSet.Where(x => x.IDCliente == idCliente.ID).FirstOrDefault();
					if (c == null)
					{
						throw new EntityNotFoundException(typeof(Cliente), idCliente.ID);
					}
					
					c.NumeroRegistroImpositivo = numeroRegImpositivo;
					c.EmpresaCliente = nombreEmpresa;
					// A retail client with no address gets a new Direccion added to its
					// collection. ApplyChanges then attaches that address, new or existing, to the
					// context so the save includes it.
					if (c is ClienteRetail)
					{
						var cli = c as ClienteRetail;
						ctx.LoadPropertiesIfNull(cli, x => x.Direcciones);
						var dir = cli.Direccion;
						if (dir == null)
						{
							dir = new Direccion();
							cli.Direcciones.Add(dir);
						}
						if (dir.Calle.IsNullOrWhiteSpace())
						{
							dir.Calle = direccion;
						}
						ctx.ApplyChanges(dir);
					}
					// A wholesale client with no invoicing address gets none created, and the
					// passed direccion is dropped. Only the tax number and company name are saved
					// for it.
					if (c is ClienteMayorista)
					{
						var mayorista = c as ClienteMayorista;
						ctx.LoadPropertiesIfNull(mayorista, x => x.DatosEmpresa.Direcciones);
						var dir = mayorista.FirstDireccionFacturacion;
						if (dir != null && dir.Calle.IsNullOrWhiteSpace())
						{
							dir.Calle = direccion;							
						}
					}
					
					ctx.SaveChanges();                    
				}
			}	
			catch(Exception ex)
			{
				throw BLExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// Records the given series and number on the invoice with that ID, and throws
		/// EntityNotFoundException when it is absent.
		/// </summary>
		public void UpdateFacturaAnulacionNro(EntityID<Factura> notaDeCredito, string serie, long numero)
		{
			try
			{
				using (var ctx = CreateNewContext())
				{
					var dm = ctx.EmptyFacturaSet.Where(x => x.IDDocumento == notaDeCredito.ID).FirstOrDefault();
					if (dm == null)
					{
						throw new EntityNotFoundException(typeof(Factura), notaDeCredito.ID);
					}
					dm.NumeroFacturaAnulacion = numero;
					dm.SerieFacturaAnulacion = serie;
					ctx.SaveChanges();
				}
			}	
			catch(Exception ex)
			{
				throw BLExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// Delegates the payment-method change for the invoice to FacturacionMgr, then saves in the
		/// same context.
		/// </summary>
		public void ModificarCobranza(EntityID<Factura> facturaID, List<FacturaMedioPago> LstFmp)
		{
			try
			{
				using (var ctx = CreateNewContext())
				{
					var fMgr = new FacturacionMgr(ctx, CallerUser, Sucursal, Pos);
					fMgr.ModificarCobranza(facturaID, LstFmp);
					ctx.SaveChanges();
				}
			}	
			catch(Exception ex)
			{
				throw BLExceptionHandler.HandleException(ex);
			}
		}
		
		/// <summary>
		/// The null-conditional call compared with == true turns a missing signer into false
		/// instead of null.
		/// </summary>
		public bool FirmadorRangoCAEsPorInstalacion()
		{
			return GetFirmador()?.FirmadorRangoCAEsPorInstalacion() == true;
		}

		/// <summary>
		/// Returns null when GetFirmador returns null.
		/// </summary>
		public List<EstadoCAE> GetEstadoCAEs()
		{
			return GetFirmador()?.GetEstadoCAEs();
		}
		
		public DataTable GetCAEs()
		{
			try
			{
				// Returns null when there is no signer. Exceptions from the signer go through the
				// handler.
				return GetFirmador()?.GetCAEs();
			}
			catch (Exception ex) {
				throw BLExceptionHandler.HandleException(ex);
			}
		}
		
		/// <summary>
		/// Inserts one CAE range row for the current company into the e-invoicing database.
		/// </summary>
		public void SaveCAE(string RucE, string TCFE, string Serie, string DNro, string HNro, string NA, DateTime FA, DateTime FVD, long ultimoAsignado)
		{
			try
			{
				if (RucE.IsNullOrWhiteSpace())
				{
					throw new ArgumentNullException("RucE");
				}
				
				// Leading zeros are ignored on both RUTs, so "0021" and "21" match. Any other
				// difference stops the import with a BusinessException before a connection is
				// opened. A blank RucE is rejected just above.
				var rucEmpresa = RucE.TrimStart('0');
				var rucImportado = Empresa.NroRegImpositivo.TrimStart('0');
				if (!rucEmpresa.Equals(rucImportado))
				{
					throw new BusinessException("El CAE importado no corresponde a la empresa {0} ({1}). Rut Importado: {2}".FormatString(Empresa.Nombre, Empresa.NroRegImpositivo, RucE),ExceptionType.ERROR);
				}

				using (var ctx = CreateNewContext())
				{
					var connectionString = GetEFacturaConnectionString(ctx, out var idEmpresa);
					
					using (var sqlCon = new SqlConnection(connectionString))
                    {
						sqlCon.Open();

						var sqlCmd = sqlCon.CreateCommand();

						// The four trailing columns start at 0 for a new range, and CAEUAS
						// receives ultimoAsignado as the last number assigned.
						sqlCmd.CommandText = $"INSERT INTO CAES (EmpresaID,CAERucE,CAETCFE ,CAESerie ,CAEDNro ,CAEHNro ,CAENA ,CAEFA ,CAEFVD ,CAEUAS, CAEEstado, CAEFinalizandoNumerador, CAEProximoVencimiento, CAEAvisoVencido) VALUES(@ID_EMPRESA,@CAERucE,@CAETCFE,@CAESerie,@CAEDNro,@CAEHNro,@CAENA,@CAEFA,@CAEFVD,@CAEUAS,0,0,0,0)";

						sqlCmd.Parameters.AddWithValue("@ID_EMPRESA", idEmpresa);
						sqlCmd.Parameters.AddWithValue("@CAERucE", RucE);
						sqlCmd.Parameters.AddWithValue("@CAETCFE", TCFE);

						sqlCmd.Parameters.AddWithValue("@CAESerie", Serie);
						sqlCmd.Parameters.AddWithValue("@CAEDNro", DNro);
						sqlCmd.Parameters.AddWithValue("@CAEHNro", HNro);
						sqlCmd.Parameters.AddWithValue("@CAENA", NA);
						sqlCmd.Parameters.AddWithValue("@CAEFA", FA);
						sqlCmd.Parameters.AddWithValue("@CAEFVD", FVD);
						sqlCmd.Parameters.AddWithValue("@CAEUAS", ultimoAsignado);
						sqlCmd.ExecuteNonQuery();
						
						sqlCon.Close();
					}
				}
			}
			catch(Exception ex)
			{
				// A primary-key violation, detected from text in the message, is rethrown as a
				// BusinessException carrying the database message, so importing an existing range
				// reports a business error. The blank-RUT and RUT-mismatch exceptions thrown above
				// also land here and take the handler path.
				if(ex.Message.Contains("PRIMARY KEY"))
				{					
					throw new BusinessException(ex.Message, ExceptionType.ERROR);
				}
				else
				{
					throw BLExceptionHandler.HandleException(ex);
				}
			}
		}
		
		/// <summary>
		/// Deletes the CAE row matched by company, RUT, type, series and start number. A range that
		/// is not present affects no rows and raises nothing.
		/// </summary>
		public void DeleteCAE(string RucE, string TCFE, string Serie, string DNro)
		{
			try
			{
				using (var ctx = CreateNewContext())
				{
					var connectionString = GetEFacturaConnectionString(ctx, out var idEmpresa);
					
					using (var sqlCon = new SqlConnection(connectionString))
                    {
						sqlCon.Open();

						var sqlCmd = sqlCon.CreateCommand();

						sqlCmd.CommandText = $"DELETE FROM CAES WHERE EmpresaID = @ID_EMPRESA AND CAERucE = @CAERucE AND CAETCFE = @CAETCFE AND CAESerie = @CAESerie AND CAEDNro = @CAEDNro";

						sqlCmd.Parameters.AddWithValue("@ID_EMPRESA", idEmpresa);
						sqlCmd.Parameters.AddWithValue("@CAERucE", RucE);
						sqlCmd.Parameters.AddWithValue("@CAETCFE", TCFE);

						sqlCmd.Parameters.AddWithValue("@CAESerie", Serie);
						sqlCmd.Parameters.AddWithValue("@CAEDNro", DNro);

						sqlCmd.ExecuteNonQuery();

						sqlCon.Close();
					}
				}
			}
			catch(Exception ex)
			{
				throw BLExceptionHandler.HandleException(ex);
			}
		}		
		
		/// <summary>
		/// Sets CAEUAS on the row matched by the same five columns as DeleteCAE. The number is
		/// passed as text, and when nothing matches the table is unchanged.
		/// </summary>
		public void SetUltimoNumeroCAEUtilizado(string RucE, string TCFE, string Serie, string DNro, string ultimoNumero)
		{
			try
			{
				using (var ctx = CreateNewContext())
				{
					var connectionString = GetEFacturaConnectionString(ctx, out var idEmpresa);
					
					using (var sqlCon = new SqlConnection(connectionString))
                    {
						sqlCon.Open();

						var sqlCmd = sqlCon.CreateCommand();

						sqlCmd.CommandText = $"UPDATE CAES SET CAEUAS = @UltimoNumero WHERE EmpresaID = @ID_EMPRESA AND CAERucE = @CAERucE AND CAETCFE = @CAETCFE AND CAESerie = @CAESerie AND CAEDNro = @CAEDNro";

						sqlCmd.Parameters.AddWithValue("@ID_EMPRESA", idEmpresa);
						sqlCmd.Parameters.AddWithValue("@CAERucE", RucE);
						sqlCmd.Parameters.AddWithValue("@CAETCFE", TCFE);

						sqlCmd.Parameters.AddWithValue("@CAESerie", Serie);
						sqlCmd.Parameters.AddWithValue("@CAEDNro", DNro);

						sqlCmd.Parameters.AddWithValue("@UltimoNumero", ultimoNumero);

						sqlCmd.ExecuteNonQuery();

						sqlCon.Close();
					}
				}
			}
			catch(Exception ex)
			{
				throw BLExceptionHandler.HandleException(ex);
			}
		}
		
		/// <summary>
		/// Returns the e-invoicing connection string and, through the out parameter, the company ID
		/// that the CAE statements use as EmpresaID. Both come from ConfiguracionCommonMgr for the
		/// current POS.
		/// </summary>
		private string GetEFacturaConnectionString(MileLioEntities ctx, out int _idEmpresa)
		{
            var commonMgr = new ConfiguracionCommonMgr(ctx, CallerUser, Empresa, Sucursal);
            return commonMgr.GetEFacturaConnectionString(ctx, out _idEmpresa, Pos);
		}
		
		/// <summary>
		/// Recreates CAE rows from documents this branch has already issued. Returns the
		/// accumulated error text, which is empty when every row saved.
		/// </summary>
		public string AutogenerarCAEs()
		{
			try
			{
				string log = "";

				using (var ctx = CreateNewContext())
				{
					using (SqlConnection sqlCon = ctx.GetSqlConnection())
                    {
					   if (sqlCon.State != ConnectionState.Open)
                       {
                         sqlCon.Open();
                        }
                       SqlCommand selectCommand = sqlCon.CreateCommand();
                       // Grouping yields one row per type, authorization, due date, range and
                       // series, with MAX(Numero_Interno) as the last number used. Ranges whose
                       // due date is not after the current server time are left out.
                       selectCommand.CommandText = "select TIPO_CFE,Autorizacion_CAE,MAX(Numero_Interno) UltimoCAEUtilizado, Vencimiento_CAE,  Inicio_CAE, Fin_CAE, Documento.Serie_Interna from CFE_DATA "+
							" inner join Documento on Documento.ID_Documento=CFE_DATA.ID_DOCUMENTO "+
							" where Documento.ID_Sucursal_Emision = @Sucursal "+
							" and Vencimiento_CAE> GETDATE() "+
							" group by "+
							" TIPO_CFE,Autorizacion_CAE, CFE_DATA.Vencimiento_CAE, CFE_DATA.inicio_CAE, CFE_DATA.fin_CAE, "+
							" documento.serie_Interna";

						selectCommand.Parameters.AddWithValue("@Sucursal", Sucursal.ID);
                        using (SqlDataReader selectReader = selectCommand.ExecuteReader())
                        {
							while (selectReader.Read())
							{
								try
								{
									// Columns are read by position and must keep the SELECT's
									// order and types. A NULL or a differently typed value throws,
									// and only that row is affected.
									var tipoCfe = selectReader.GetInt32(0);
									var autorizacioncae = selectReader.GetInt64(1);
									var ultimoCae = selectReader.GetInt64(2);
									var vencimientocae = selectReader.GetDateTime(3);
									var iniciocae = selectReader.GetInt64(4);
									var fincae = selectReader.GetInt64(5);
									var serie = selectReader.GetString(6);
									// No start date is selected, so one is derived two years
									// before the due date. The range is saved under the company's
									// own RUT, which passes SaveCAE's RUT comparison.
									var fa = vencimientocae.AddYears(-2);
									var ruc = Empresa.NroRegImpositivo;
									// SaveCAE opens its own context and SQL connection for each
									// row while this reader stays open.
									SaveCAE(ruc, tipoCfe.ToString(), serie, iniciocae.ToString(), fincae.ToString(), autorizacioncae.ToString(), fa, vencimientocae, ultimoCae);
								}
								catch (Exception ex)
								{
									// A failing row is recorded in the log and the loop moves on,
									// so one bad range does not stop the others.
									log += ex.InnerException + "/n";
								}
							}
                        }
						sqlCon.Close();
					}
				}

				return log;

			}
			catch (Exception ex)
			{
				throw BLExceptionHandler.HandleException(ex);
			}
		}


		/// <summary>
		/// Saves a new receipt through FacturacionCommonMgr or updates an existing one. It works on
		/// the main-server database when tipoConexion is Servidor and on the default context
		/// otherwise.
		/// </summary>
		public void SaveRecibo(Recibo recibo, EntityID<POS> posID, List<ReciboMedioPago> mediosDePago, TipoConexion tipoConexion)
		{
			try
			{
				string mainServerConnStr = tipoConexion == TipoConexion.Servidor ? GetMainServerConnectionString() : null;

				using (var ctx = CreateNewContext(mainServerConnStr))
				{
					bool isManual = recibo.TipoDocumento.Manual;
					var facturacionMgr = new FacturacionCommonMgr(ctx, CallerUser, Empresa, Sucursal);

					if (recibo.IsNewEntity())
					{
						facturacionMgr.SaveRecibo(recibo, posID, mediosDePago);
					}
					else
					{
						// When editing, a non-empty payment list is treated as a programming
						// error. Null or empty is accepted.
						if (mediosDePago != null && mediosDePago.Any())
						{
							throw new ErrorDeProgramacionException("Al editar un recibo no se deben enviar los medios de pago");
						}
						// First throws when the stored receipt is missing. Only the pending
						// amount, DocumentosPagos and VencimientosPagos are copied before the
						// manager recalculates the receipt's content.
						var reciboRes = ctx.ReciboSet.Where(x => x.IDDocumento == recibo.IDDocumento).First();
						reciboRes.MontoPendienteAsignar = recibo.MontoPendienteAsignar;
						reciboRes.DocumentosPagos = recibo.DocumentosPagos;
						reciboRes.VencimientosPagos = recibo.VencimientosPagos;

						facturacionMgr.ActualizarContenidoRecibo(reciboRes, reciboRes.TipoDocumento);
					}

					// For a new manual receipt with a POS, the first SaveChanges assigns the ID
					// that PreparePrintDocument needs, and AcceptChanges marks the entity
					// unchanged. The IsNewEntity test is evaluated before that save, and the count
					// of paid documents is passed along.
					if (isManual && posID != null && recibo.IsNewEntity())
					{
						ctx.SaveChanges();
						recibo.AcceptChanges();
						var docMgr = new DocumentoCommonMgr(ctx, CallerUser, Empresa, Sucursal);

						docMgr.PreparePrintDocument(new EntityID<Documento>(recibo.ID), recibo.GetReferenceEntityID(x => x.TipoDocumento), posID, recibo.DocumentosPagos.Count, recibo.FechaDocumento, recibo.SerieInterna, recibo.NumeroInterno);
					}
					ctx.SaveChanges();
				}

				// After a save on the main server, the current time is stored as a configuration
				// value through a context created without the server connection string. The format
				// is day/month/year with 24-hour time.
				if (tipoConexion == TipoConexion.Servidor && mainServerConnStr != null)
				{
					using (var ctx = CreateNewContext())
					{
						ctx.SetConfigurationDBValue("ULTIMO_MOV_EN_SERVER ", DateTime.Now.ToString("dd/MM/yyyy HH:mm"));
						ctx.SaveChanges();
					}
				}
			}	
			catch(Exception ex)
			{
				throw BLExceptionHandler.HandleException(ex);
			}		
		}

		/// <summary>
		/// Saves a batch of new receipts under one transaction. The connection is opened first so
		/// every SaveChanges joins it. If any receipt fails, the transaction is disposed
		/// uncommitted and the earlier saves roll back. There is no edit path, print preparation or
		/// server timestamp here, and an empty list commits an empty transaction.
		/// </summary>
		public void SaveRecibos(List<Tuple<Recibo, List<ReciboMedioPago>>> recibos, EntityID<POS> posID, TipoConexion tipoConexion)
		{
			try
			{
				string mainServerConnStr = tipoConexion == TipoConexion.Servidor ? GetMainServerConnectionString() : null;

				using (var ctx = CreateNewContext(mainServerConnStr))
				{
                    if (ctx.Connection.State != ConnectionState.Open)
                    {
                        ctx.Connection.Open();
                    }
                    using (DbTransaction transaction = ((EntityConnection)ctx.Connection).BeginTransaction())
                    {
                        foreach (var tup in recibos)
                        {
                            var recibo = tup.Item1;
                            var mediosDePago = tup.Item2;

                            var facturacionMgr = new FacturacionCommonMgr(ctx, CallerUser, Empresa, Sucursal);

                            facturacionMgr.SaveRecibo(recibo, posID, mediosDePago);

                            ctx.SaveChanges();                            
                        }
                        transaction.Commit();
                    }
				}
			}	
			catch(Exception ex)
			{
				throw BLExceptionHandler.HandleException(ex);
			}		
		}

		/// <summary>
		/// Looks up a promotional coupon by code through CuponesMgr without saving.
		/// </summary>
		public CuponPromo ObtenerCuponPromo(string codCupon)
		{
			try
			{
				using (var ctx = CreateNewContext())
				{
                    var cmgr = new CuponesMgr(ctx, CallerUser, Empresa, Sucursal);
                    return cmgr.ObtenerCuponPromo(codCupon);
				}
			}	
			catch(Exception ex)
			{
				throw BLExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// Marks the invoice's coupons as used through CuponesMgr and saves in the same context.
		/// </summary>
		public void MarcarCuponesUsados(EntityID<Factura> IdFactura)
		{
			try
			{
				using (var ctx = CreateNewContext())
				{
                    var cmgr = new CuponesMgr(ctx, CallerUser, Empresa, Sucursal);
                    cmgr.MarcarCuponesUsados(IdFactura);
					ctx.SaveChanges();
				}
			}	
			catch(Exception ex)
			{
				throw BLExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// Has CuponesMgr clear coupons not used, then saves.
		/// </summary>
		public void ClearCuponesNoUsados()
		{
			try
			{
				using (var ctx = CreateNewContext())
				{
                    var cmgr = new CuponesMgr(ctx, CallerUser, Empresa, Sucursal);
                    cmgr.ClearCuponesNoUsados();
					ctx.SaveChanges();
				}
			}	
			catch(Exception ex)
			{
				throw BLExceptionHandler.HandleException(ex);
			}
		}
		/// <summary>
		/// Reserves the coupon through CuponesMgr. The reservation is persisted only by the
		/// SaveChanges that follows.
		/// </summary>
		public void ReservarCupon(EntityID<CuponPromo> idCupon)
		{
			try
			{
				using (var ctx = CreateNewContext())
				{
                    var cmgr = new CuponesMgr(ctx, CallerUser, Empresa, Sucursal);
                    cmgr.ReservarCupon(idCupon);
					ctx.SaveChanges();
				}
			}	
			catch(Exception ex)
			{
				throw BLExceptionHandler.HandleException(ex);
			}
		}
    }
}
