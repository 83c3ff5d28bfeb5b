/*
 * Runs branch-side cash counts (arqueos), replication, electronic-signer lookup, employee
 * exceptions, credit-card validator creation, TransAct numbering and card BIN operations. Nearly
 * every method gets a context, either a new one from CreateNewContext or one through a QueryHelper
 * that is released by DisposeIfNeeded. It builds a manager from CallerUser, Empresa, Sucursal and
 * Pos, delegates to it, persists with SaveChanges where needed, and rethrows any failure through
 * BLExceptionHandler.HandleException. The credit-validator methods read the LOV code of the
 * VALIDADOR_TX_CREDITO parameter and map it to one concrete wrapper or to that wrapper's static
 * behaviour. SaveArqueoCaja is the only method here that opens an explicit DbTransaction.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using MileLio.Common.BL;
using MileLio.Commons.CreditValidations;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Entities.Utils;
using System.Runtime.Remoting.Contexts;
using MileLio.Common.BL.Utils;
using MileLio.Common.BL.Model;
using MileLio.Common.BL.ParamObjects;

namespace MileLio.Branch.BL
{
	public partial class BranchFacade : CommonFacade
	{

		/// <summary>
		/// Saves the cash count and, if a differences notification results, marks the count with
		/// EstadoAuditoria.Baja. Both SaveChanges calls run in one DbTransaction, so either both
		/// commit or neither does.
		/// </summary>
		public ArqueoCaja SaveArqueoCaja(ArqueoCajaDTO arqueo, bool deleteFacturasSuspendidas)
		{
			// Declared outside the try so the catch can pass it to HandleException; it is still
			// null if the manager throws before returning.
			ArqueoCaja arqueoCaja = null;

			try
			{
				using (var ctx = CreateNewContext())
				{
					// BeginTransaction needs an open connection, so the connection is opened by
					// hand if the context has not opened it yet.
					if(ctx.Connection.State != System.Data.ConnectionState.Open)
					{
						ctx.Connection.Open();
					}
					using (DbTransaction transaction = ctx.Connection.BeginTransaction())
					{
						FacturacionMgr mgr = new FacturacionMgr(ctx, CallerUser, Sucursal, Pos);

						arqueoCaja = mgr.SaveArqueoCaja(arqueo, deleteFacturasSuspendidas);

						// The arqueo is saved first, so the notification is built from a persisted
						// count.
						ctx.SaveChanges();

						var mgrNotificationBL = new NotificacionesCommonMgr(ctx, CallerUser, Empresa, Sucursal);
						Notificacion notificacion = mgrNotificationBL.CreateNotificacionAperturaCierreCajaConDiferencias(arqueoCaja);
						// A non-null notification means the count had differences. StartTracking
						// makes the self-tracking entity record the EstadoAuditoria change, so
						// that ApplyChanges and the second save write it.
						if(notificacion != null)
						{
							arqueoCaja.StartTracking();
							arqueoCaja.EstadoAuditoria = EstadoAuditoria.Baja;
							ctx.ApplyChanges(arqueoCaja);
							ctx.SaveChanges();
						}

						// If an exception skips Commit, disposing the transaction rolls back both
						// saves.
						transaction.Commit();
					}
					return arqueoCaja;
				}
			}
			catch(Exception ex)
			{
				throw Common.BL.Utils.BLExceptionHandler.HandleException(ex, arqueoCaja);
			}
		}

		/// <summary>
		/// The context comes through qHelper and is passed to DisposeIfNeeded in finally, even when
		/// the check throws.
		/// </summary>
		public bool IsCajaDelPOSAbierta(QueryHelper qHelper = null)
		{
			MileLioEntities ctx = GetContext(qHelper);
			try
			{
				FacturacionMgr mgr = new FacturacionMgr(ctx, CallerUser, Sucursal, Pos);
				return mgr.IsCajaDelPOSAbierta();
			}
			catch(Exception ex)
			{
				throw Common.BL.Utils.BLExceptionHandler.HandleException(ex);
			}
			finally
			{
				DisposeIfNeeded(qHelper, ctx);
			}
		}

		/// <summary>
		/// The manager only stages the deliveries for the given closings; they reach the database
		/// only when SaveChanges succeeds.
		/// </summary>
		public void SaveEntregasCajas(List<EntityID<ArqueoCaja>> cierresCaja, DateTime fecha, string comentarios)
		{
			try
			{
				using (var ctx = CreateNewContext())
				{
					var factMgr = new FacturacionMgr(ctx, CallerUser, Sucursal, Pos);
					factMgr.SaveEntregasCajas(cierresCaja, fecha, comentarios);
					ctx.SaveChanges();
				}
			}
			catch(Exception ex)
			{
				throw Common.BL.Utils.BLExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// Read-only query answered by FacturacionMgr on a new context that is disposed after the
		/// call.
		/// </summary>
		public bool HayArqueosConDiferenciasNoAuditados()
		{
			try
			{
				using (var ctx = CreateNewContext())
				{
					var factMgr = new FacturacionMgr(ctx, CallerUser, Sucursal, Pos);

					return factMgr.HayArqueosConDiferenciasNoAuditados();
				}
			}
			catch(Exception ex)
			{
				throw Common.BL.Utils.BLExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// Fills newArqueo in place from the previous count; there is no SaveChanges, so this
		/// method itself writes nothing.
		/// </summary>
		public void AddValoresUltimoArqueoToNewArqueo(ArqueoCajaDTO newArqueo)
		{
			try
			{
				using (var ctx = CreateNewContext())
				{
					var factMgr = new FacturacionMgr(ctx, CallerUser, Sucursal, Pos);

					factMgr.AddValoresUltimoArqueoToNewArqueo(newArqueo);
				}
			}
			catch(Exception ex)
			{
				throw Common.BL.Utils.BLExceptionHandler.HandleException(ex);
			}
		}

		#region Replicacion Helpers

		/// <summary>
		/// Runs the merge replication agent through ReplicationMgr, and ReplicationStatusCallBack
		/// receives the status text it reports.
		/// </summary>
		public void InvokeReplicationSyncAgent(Action<string> ReplicationStatusCallBack = null, bool outputVervoseLevelComplete = false /* Para que el agente actualize la tabla MergeSessionStatus */ )
		{
			try
			{
				using (var ctx = CreateNewContext())
				{
					var replMgr = new ReplicationMgr(ctx, CallerUser, Empresa, Sucursal);
					replMgr.InvokeReplicationSyncAgentReplMerge(ReplicationStatusCallBack, outputVervoseLevelComplete);
				}
			}
			catch(Exception ex)
			{
				throw Common.BL.Utils.BLExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// If no signer is configured for this POS, the method returns without syncing and without
		/// raising an error.
		/// </summary>
		public void InvokeSyncCFE(Action<string> ReplicationStatusCallBack = null)
		{
			try
			{
				using (var ctx = CreateNewContext())
				{
					var confMgr = new ConfiguracionCommonMgr(ctx, CallerUser, Empresa, Sucursal);
					IFirmadorElectronico firmador = confMgr.GetFirmador(Pos.GetEntityID());
					if(firmador != null)
					{
						var replMgr = new ReplicationMgr(ctx, CallerUser, Empresa, Sucursal);
						replMgr.SincronizarCFE(ReplicationStatusCallBack, firmador);
					}
				}
			}
			catch(Exception ex)
			{
				throw Common.BL.Utils.BLExceptionHandler.HandleException(ex);
			}
		}

		#endregion

		#region Firma Electronica

		/// <summary>
		/// Returns the signer configured for the current POS, or whatever GetFirmador yields when
		/// none exists.
		/// </summary>
		public IFirmadorElectronico GetFirmador()
		{
			try
			{
				using (var ctx = CreateNewContext())
				{
					var confMgr = new ConfiguracionCommonMgr(ctx, CallerUser, Empresa, Sucursal);
					return confMgr.GetFirmador(Pos.GetEntityID());
				}
			}
			catch(Exception ex)
			{
				throw Common.BL.Utils.BLExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// On a database that is not a branch database, it returns a fixed "SIN SINCRO" status
		/// without opening a context.
		/// </summary>
		public MyMergeSessionStatus GetLastMergeSessionStatus()
		{
			try
			{
				if(!EsSucursalDB())
				{
					return new MyMergeSessionStatus { LastSyncSummary = "SIN SINCRO" };
				}
				else
				{
					using (var ctx = CreateNewContext())
					{
						var replcMgr = new ReplicationMgr(ctx, CallerUser, Empresa, Sucursal);
						return replcMgr.GetLastMergeSessionStatus();
					}
				}
			}
			catch(Exception ex)
			{
				throw Common.BL.Utils.BLExceptionHandler.HandleException(ex);
			}
		}
		#endregion

		#region EMPLEADOS
		/// <summary>
		/// Always throws, so employees cannot be saved through this facade.
		/// </summary>
		public override void SaveEmpleado(Empleado e, EntityID<Sucursal> idSucursal = null)
		{
			throw new ErrorDeProgramacionException("No se puede llamar guardar un Empleado en esta aplicación");
		}

		/// <summary>
		/// Filters are passed straight to SucursalCommonMgr; the context is borrowed through
		/// qHelper and released in finally.
		/// </summary>
		public List<SucursalEmpleadosVar> GetExcepcionesEmpleado(EntityID<Empleado> empleado, EntityID<TipoEmpleado> tipoEmpleado, DateTime? fechaDesde, DateTime? fechaHasta, QueryHelper qHelper = null)
		{
			MileLioEntities ctx = GetContext(qHelper);
			try
			{
				SucursalCommonMgr sucMgr = new SucursalCommonMgr(ctx, CallerUser, Empresa, Sucursal);
				return sucMgr.GetExcepcionesEmpleado(empleado, tipoEmpleado, fechaDesde, fechaHasta);
			}
			catch(Exception ex)
			{
				throw Common.BL.Utils.BLExceptionHandler.HandleException(ex);
			}
			finally
			{
				DisposeIfNeeded(qHelper, ctx);
			}
		}

		/// <summary>
		/// Creates a per-branch employee-type exception for the current Sucursal. After saving,
		/// AcceptChanges clears its tracking state, and the record is then read back by ID, so the
		/// caller gets the instance loaded by this context.
		/// </summary>
		public SucursalEmpleadosVar SaveExcepcionEmpleado(EntityID<Empleado> empleado, EntityID<TipoEmpleado> tipoEmpleado, DateTime desde, DateTime? hasta, string comentarios)
		{
			try
			{
				using (MileLioEntities ctx = CreateNewContext())
				{
					SucursalEmpleadosVar excepcion = new SucursalEmpleadosVar 
					{
						IDSucursal = Sucursal.ID,
						IDEmpleado = empleado.ID,
						IDTipoEmpleado = tipoEmpleado.ID,
						VigenciaDesde = desde,
						VigenciaHasta = hasta,
						Comentarios = comentarios
					};

					ctx.ApplyChanges(excepcion);
					ctx.SaveChanges();

					excepcion.AcceptChanges();

					// The lookup uses excepcion.ID as set once the save has completed; First
					// throws if no row matches.
					var rec = from x in ctx.SucursalEmpleadosVarSet
							  where x.IDSucursalEmpleadosVar == excepcion.ID
							  select x;

					excepcion = rec.First();
					 
					return excepcion;
				}
			}
			catch(Exception ex)
			{
				throw Common.BL.Utils.BLExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// ApplyChanges attaches the detached entity to the new context first, because DeleteObject
		/// only works on an object that the context tracks.
		/// </summary>
		public void DeleteExcepcionEmpleado(SucursalEmpleadosVar excepcion)
		{
			try
			{
				using(MileLioEntities ctx = CreateNewContext())
				{
					ctx.ApplyChanges(excepcion);
					ctx.DeleteObject(excepcion);
					ctx.SaveChanges();
				}
			}
			catch(Exception ex)
			{
				throw Common.BL.Utils.BLExceptionHandler.HandleException(ex);
			}
		}
		#endregion

		#region transaction CREDITO
		/// <summary>
		/// Uses a new context only to read the branch's VALIDADOR_TX_CREDITO value, then builds the
		/// validator through the overload below.
		/// </summary>
		public CreditValidator CreateCreditValidator(bool editable = false)
		{
			try
			{
				using (var ctx = CreateNewContext())
				{
					var confMgr = new ConfiguracionCommonMgr(ctx, CallerUser, Empresa, Sucursal);
					ParametroInst param = confMgr.GetValorParametro(Sucursal, ParametrosCodes.VALIDADOR_TX_CREDITO, true);

					return CreateCreditValidator(param, editable);
				}
			}
			catch(Exception ex)
			{
				throw Common.BL.Utils.BLExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// Builds a CreditValidatorConfig from the POS voucher-printer mapping, the company, branch
		/// and POS validation codes, the financial switch server and the wrapper parameter path.
		/// editable unlocks amount, installments, currency and plan, while the operation is never
		/// editable. It then loads code mappings and returns the wrapper matching the parameter's
		/// LOV code.
		/// </summary>
		public override CreditValidator CreateCreditValidator(ParametroInst Param_VALIDADOR_TX_CREDITO, bool editable = false)
		{
			try
			{
				// The POS needs a voucher-printer mapping, because its NombreImpresoraSistema is
				// read directly.
				MapeoImpresoraLocal mapeoImprVouchersTC = GetMapeoImpresoraVouchersTC(Pos.ID);

				CreditValidatorConfig cfg = new CreditValidatorConfig
					{
						ImrimirTransaccion = true,

						NombreImpresora = mapeoImprVouchersTC.NombreImpresoraSistema,
						NombreComercio = Sucursal.Nombre,

						NroRegistroImpositivo = Empresa.NroRegImpositivo,
						DirTelImpresion = Sucursal.Direccion.ToString() + " - Tel: " + (!StringUtils.IsNullOrWhiteSpace(Sucursal.Telefono1) ? Sucursal.Telefono1 : ""),

						Empresa = Empresa.CodigoValidacionTC,
						Sucursal = Sucursal.CodigoValidacionTC,
						Caja = Pos.CodigoValidacionTC,

						DireccionIPServidorCentral = GetValorParametro(Sucursal, ParametrosCodes.SERVER_SWITCH_FINANCIERO, true).GetString(),

						ParametrosWrapper = GetValorParametro(Pos, ParametrosCodes.RUTA_ARCH_CONECION_VAL_TC, true).GetString(),

						ModificarMonto = editable,
						ModificarCuota = editable,
						ModificarMoneda = editable,
						ModificarPlan = editable,
						ModificarOperacion = false,
					};

				ParametroInst param = Param_VALIDADOR_TX_CREDITO;


				// A missing parameter, a missing LOV or the NONE code is reported as a
				// configuration BusinessException.
				if(param == null || param.GetLOV() == null || param.GetLOV().Codigo == ParametrosValues.VALIDADOR_TX_CREDITO_NONE)
				{
					throw new BusinessException(String.Format(ExceptionsMsgs.ParameterNotConfigured, ParametrosCodes.VALIDADOR_TX_CREDITO));
				}

				// codSistemaExterno only selects which mapping rows to load. T4WS reuses the T4API
				// mappings and GEOITD without reading reuses the GEOITD mappings. For example, a
				// T4WS code filters by the T4API system name, but the dispatch below still builds
				// the T4WS wrapper.
				string codSistemaExterno = param.GetLOV().Codigo;

				if(codSistemaExterno == ParametrosValues.VALIDADOR_TX_CREDITO_TransActT4WS)
				{
					codSistemaExterno = ParametrosValues.VALIDADOR_TX_CREDITO_TransActT4API;
				}

				if (codSistemaExterno == ParametrosValues.VALIDADOR_TX_CREDITO_GEOITD_SIN_LECTURA)
				{
					codSistemaExterno = ParametrosValues.VALIDADOR_TX_CREDITO_GEOITD;
				}

				MileLioEntities milelioContext = CreateNewContext();

				// Loads mappings for that external system that are either specific to this branch
				// or global (IDSucursal null). The first ToList runs the query before the rows are
				// cast to IMapeoCodigosSistema.
				cfg.ListaMapeos = milelioContext.EmptyMapeoCodigosSistemaSet.Where(x => x.SistemaExterno.Nombre == codSistemaExterno
											&& (x.IDSucursal == Sucursal.ID || x.IDSucursal == null))
											.ToList()
											.Cast<IMapeoCodigosSistema>()
											.ToList();
				

				// Every row in IdentificacionTarjetaBancoSet becomes a BINBancoTC mapping from the
				// bank code to the card BIN.
				var identBin = milelioContext.IdentificacionTarjetaBancoSet
											.Select(x => new MapeoBinDTO
											{
												CodigoMileLio = x.Banco.Codigo,
												CodigoExterno = x.BINTarjeta,
												Entidad = MapeCodigosSistemaTipoEntidad.BINBancoTC
											})
											.ToList();

				cfg.ListaMapeos.AddRange(identBin);

				//Esto lo uso para el remove de abajo
				List<string> confParticular = cfg.ListaMapeos.Where(x => x.IDSucursal == Sucursal.ID).Select(x => x.CodigoMileLio).ToList();
				// Branch-specific rows override global rows with the same CodigoMileLio. For
				// example, a branch row and a global row both with code X leave only the branch
				// row, while a global row Y with no branch counterpart stays.
				cfg.ListaMapeos.RemoveAll(x => x.IDSucursal == null && confParticular.Contains(x.CodigoMileLio));


				// Dispatch uses the original LOV code, not the remapped codSistemaExterno.
				if(param.GetLOV().Codigo == ParametrosValues.VALIDADOR_TX_CREDITO_TransAct)
				{
					return new CreditValidation.TransAct.TransActWrapper(cfg);
				}
				else if(param.GetLOV().Codigo == ParametrosValues.VALIDADOR_TX_CREDITO_GEOITD_SIN_LECTURA)
				{
					return new CreditValidation.GEOITD.GEOITDWrapperSinLectura(cfg);
				}
				else if (param.GetLOV().Codigo == ParametrosValues.VALIDADOR_TX_CREDITO_GEOITD)
				{
					return new CreditValidation.GEOITD.GEOITDWrapper(cfg);
				}
				else if(param.GetLOV().Codigo == "MOC_CREDIT_VALIDATOR")
				{
					return new CreditValidation.MOC.MOCCreditValidator(cfg);
				}
				else if(param.GetLOV().Codigo == ParametrosValues.VALIDADOR_TX_CREDITO_LAPOS_INGENICO)
				{
					return new CreditValidation.LAPOS.LAPOSWrapperIngenico(cfg);
				}
				else if(param.GetLOV().Codigo == ParametrosValues.VALIDADOR_TX_CREDITO_LAPOS_VERIFONE)
				{
					return new CreditValidation.LAPOS.LAPOSWrapperVerifone(cfg);
				}
				else if(param.GetLOV().Codigo == ParametrosValues.VALIDADOR_TX_CREDITO_TransActT4API)
				{
					return new CreditValidation.TransactT4Api.TransactT4Wrapper(cfg);
				}
				else if(param.GetLOV().Codigo == ParametrosValues.VALIDADOR_TX_CREDITO_TransActT4WS)
				{
					return new CreditValidation.TransactT4WS.TransactT4WSWrapper(cfg);
				}
				else if(param.GetLOV().Codigo == ParametrosValues.VALIDADOR_TX_CREDITO_Resonance)
				{
					return new CreditValidation.ResonanceITDWrapper.ResonanceITDWrapper(cfg);
				}
				else if(param.GetLOV().Codigo == ParametrosValues.VALIDADOR_TX_CREDITO_PosNet)
				{
					return new CreditValidation.PosNet.PosNetWrapper(cfg);
				}
				else if (param.GetLOV().Codigo == ParametrosValues.VALIDADOR_TX_CREDITO_Torterel)
				{
					return new CreditValidation.Torterel.TorterelWrapper(cfg);
				}

				// Reached by any LOV code that no branch above matches.
				throw new ErrorDeProgramacionException
					(
						StringUtils.FormatString
						(
							"No se definió el tipo de validador financiero para el parámetro: {0}  - {1} ",
							param.GetLOV().Codigo,
							param.GetLOV().Valor
						)
					);
			}
			catch(Exception ex)
			{
				// The BusinessException and the ErrorDeProgramacionException raised above also
				// pass through HandleException, and the exception it returns is what gets thrown.
				throw Common.BL.Utils.BLExceptionHandler.HandleException(ex);
			}
		}



		/// <summary>
		/// Checks that both parameters are of the expected kinds, splits the connection-parameter
		/// value on ';', and returns the static behaviour of the wrapper picked by the LOV code.
		/// Both LAPOS codes share LAPOSWrapperGeneric.
		/// </summary>
		public CreditValidatorBehaviour GetCreditValidatorBehaviour(ParametroInst CreditValidationParam, ParametroInst CreditValidationParamParametros)
		{
			try
			{
				if(CreditValidationParam == null)
				{
					throw new ArgumentNullException("CreditValidationParam");
				}

				if(CreditValidationParamParametros == null)
				{
					throw new ArgumentNullException("CreditValidationParamParametros");
				}

				ParametroInst param = CreditValidationParam;

				// Passing the parameters in swapped order fails here with an
				// ErrorDeProgramacionException instead of being read as the wrong setting.
				if(CreditValidationParam.Parametro.Codigo != ParametrosCodes.VALIDADOR_TX_CREDITO)
				{
					throw new ErrorDeProgramacionException(StringUtils.FormatString("El parámetro que se paso es de tipo {0} en lugar de VALIDADOR_TX_CREDITO", CreditValidationParam.Parametro.Codigo));
				}

				if(CreditValidationParamParametros.Parametro.Codigo != ParametrosCodes.RUTA_ARCH_CONECION_VAL_TC)
				{
					throw new ErrorDeProgramacionException(StringUtils.FormatString("El parámetro que se paso es de tipo {0} en lugar de RUTA_ARCH_CONECION_VAL_TC", CreditValidationParamParametros.Parametro.Codigo));
				}


				// A null value is replaced with an empty string on the caller's own parameter
				// object before splitting. A value such as "x;y;z" then gives three elements.
				if(CreditValidationParamParametros.ValorGenerico == null)
				{
					CreditValidationParamParametros.ValorGenerico = "";
				}
				string[] paramVals = CreditValidationParamParametros.GetString().Split(';');

				// Runs after the type checks, so a valid but unconfigured parameter (no LOV, or
				// NONE) raises the configuration BusinessException.
				if(param == null || param.GetLOV() == null || param.GetLOV().Codigo == ParametrosValues.VALIDADOR_TX_CREDITO_NONE)
				{
					throw new BusinessException(String.Format(ExceptionsMsgs.ParameterNotConfigured, ParametrosCodes.VALIDADOR_TX_CREDITO));
				}

				if(param.GetLOV().Codigo == ParametrosValues.VALIDADOR_TX_CREDITO_TransAct)
				{
					return CreditValidation.TransAct.TransActWrapper.GetCreditValidatorBehaviour(paramVals);
				}
				else if(param.GetLOV().Codigo == ParametrosValues.VALIDADOR_TX_CREDITO_TransActT4API)
				{
					return CreditValidation.TransactT4Api.TransactT4Wrapper.GetCreditValidatorBehaviour(paramVals);
				}
				else if(param.GetLOV().Codigo == ParametrosValues.VALIDADOR_TX_CREDITO_TransActT4WS)
				{
					return CreditValidation.TransactT4WS.TransactT4WSWrapper.GetCreditValidatorBehaviour(paramVals);
				}
				else if(param.GetLOV().Codigo == ParametrosValues.VALIDADOR_TX_CREDITO_GEOITD_SIN_LECTURA)
				{
					return CreditValidation.GEOITD.GEOITDWrapperSinLectura.GetCreditValidatorBehaviour(paramVals);
				}
				else if (param.GetLOV().Codigo == ParametrosValues.VALIDADOR_TX_CREDITO_GEOITD)
				{
					return CreditValidation.GEOITD.GEOITDWrapper.GetCreditValidatorBehaviour(paramVals);
				}
				else if(param.GetLOV().Codigo == "MOC_CREDIT_VALIDATOR")
				{
					return CreditValidation.MOC.MOCCreditValidator.GetCreditValidatorBehaviour(paramVals);
				}
				else if(param.GetLOV().Codigo == ParametrosValues.VALIDADOR_TX_CREDITO_LAPOS_INGENICO)
				{
					return CreditValidation.LAPOS.LAPOSWrapperGeneric.GetCreditValidatorBehaviour(paramVals);
				}
				else if(param.GetLOV().Codigo == ParametrosValues.VALIDADOR_TX_CREDITO_LAPOS_VERIFONE)
				{
					return CreditValidation.LAPOS.LAPOSWrapperGeneric.GetCreditValidatorBehaviour(paramVals);
				}
				else if(param.GetLOV().Codigo == ParametrosValues.VALIDADOR_TX_CREDITO_Resonance)
				{
					return CreditValidation.ResonanceITDWrapper.ResonanceITDWrapper.GetCreditValidatorBehaviour(paramVals);
				}
				else if(param.GetLOV().Codigo == ParametrosValues.VALIDADOR_TX_CREDITO_PosNet)
				{
					return CreditValidation.PosNet.PosNetWrapper.GetCreditValidatorBehaviour(paramVals);
				}
				else if (param.GetLOV().Codigo == ParametrosValues.VALIDADOR_TX_CREDITO_Torterel)
				{
					return CreditValidation.Torterel.TorterelWrapper.GetCreditValidatorBehaviour(paramVals);
				}

				throw new ErrorDeProgramacionException
					(
						StringUtils.FormatString
						(
							"No se definió el tipo de validador financiero para el parámetro: {0}  - {1} ",
							param.GetLOV().Codigo,
							param.GetLOV().Valor
						)
					);
			}
			catch(Exception ex)
			{
				throw Common.BL.Utils.BLExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// Loads the payment row by ID and stamps the local current time as the card-return date.
		/// An unknown ID raises ArgumentNullException.
		/// </summary>
		public void SetMPTarjetaCreditoDevuleto(EntityID<FacturaMedioPago> medioPago)
		{
			try
			{
				using (var ctx = CreateNewContext())
				{
					var fmp = ctx.EmptyFacturaMedioPagoSet.SingleOrDefault(x => x.IDFacturaMediopago == medioPago.ID);
					
					if(fmp == null)
					{
						throw new ArgumentNullException("medioPago");
					}

					// StartTracking comes before the assignment, so the self-tracking entity
					// records the date change that SaveChanges writes.
					fmp.StartTracking();
					fmp.TarjetaCreditoFechaDevuelto = DateTime.Now;

					ctx.SaveChanges();
				}
			}
			catch(Exception ex)
			{
				throw Common.BL.Utils.BLExceptionHandler.HandleException(ex);
			}
		}


		#endregion

		#region Transact NUMERICION

		/// <summary>
		/// Gets the next number from a per-branch internal numerator named TRANSACT_DOCS. The
		/// numerator is created on first use with series A and last number 0, so the first number
		/// comes from that starting state.
		/// </summary>
		public SerieNumero GetNextNroDocumentoForTransAct()
		{
			try
			{
				using (var ctx = CreateNewContext())
				{
					FormularioNumerador frmNro = ctx.EmptyFormularioNumeradorSet.Where(x => x.InternoSistema && x.Nombre == "TRANSACT_DOCS" && x.IDSucursal == Sucursal.ID).FirstOrDefault();

					if(frmNro == null)
					{
						frmNro = new FormularioNumerador
						{
							Nombre = "TRANSACT_DOCS",
							UltimaSerieImpresa = "A",
							UltimoNumeroImpreso = 0,

							IDSucursal = Sucursal.ID,

							InternoSistema = true
						};

						// The new numerator is saved before use, so its entity ID refers to a
						// stored row when DocumentoCommonMgr reads it.
						ctx.ApplyChanges(frmNro);
						ctx.SaveChanges();
					}

					return (new DocumentoCommonMgr(ctx, CallerUser, Empresa, Sucursal)).GetSiguienteNumeroPreimpreso(frmNro.GetEntityID(), false, true);
				}
			}
			catch(Exception ex)
			{
				throw Common.BL.Utils.BLExceptionHandler.HandleException(ex);
			}
		}
		#endregion

		#region BIN
		/// <summary>
		/// Delegates the BIN lookup to ConfiguracionMgr with a context borrowed through qHelper,
		/// which is released in finally.
		/// </summary>
		public IdentificacionTarjetaBanco CheckBINTarjeta(string bin, QueryHelper qHelper)
		{
			MileLioEntities ctx = GetContext(qHelper);

			try
			{
				ConfiguracionMgr cMgr = new ConfiguracionMgr(ctx, CallerUser, Sucursal, Pos);
				
				return cMgr.CheckBINTarjeta(bin);
			}
			catch(Exception ex)
			{
				throw Common.BL.Utils.BLExceptionHandler.HandleException(ex);
			}
			finally
			{
				DisposeIfNeeded(qHelper, ctx);
			}
		}

		/// <summary>
		/// The manager stages the BIN-to-bank record and SaveChanges persists it. Rows in this set
		/// feed the BINBancoTC mappings that CreateCreditValidator loads.
		/// </summary>
		public void SaveIdentificacionTarjetaBanco(EntityID<Banco> banco, EntityID<TarjetaCredito> tarjeta, EntityID<Pais> pais, string bin, int largoNumero)
		{
			try
			{
				using (var ctx = CreateNewContext())
				{
					ConfiguracionMgr cMgr = new ConfiguracionMgr(ctx, CallerUser, Sucursal, Pos);

					cMgr.SaveIdentificacionTarjetaBanco(banco, tarjeta, pais, bin, largoNumero);

					ctx.SaveChanges();
				}
			}
			catch(Exception ex)
			{
				throw Common.BL.Utils.BLExceptionHandler.HandleException(ex);
			}
		}
		#endregion
	}
}
