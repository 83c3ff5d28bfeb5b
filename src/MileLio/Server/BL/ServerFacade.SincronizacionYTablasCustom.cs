/*
 * Server-side operations, each public one opening its own unit of work from CreateNewContext: bulk
 * imports of web catalog rows, merge-replication sync alerts and their schedule settings,
 * per-branch properties, interface logs, and reading or editing user custom tables. Branch
 * properties link two methods: SendSincroControlRequest writes 'REQUEST' under key
 * PROPIEDAD_SUCURSAL_VALIDATION, and GetCurrentSincroControlStatus reads that key back. Custom
 * tables must first pass CheckTablaCustom on an already opened connection. Every public method
 * except SendSincroControlRequest rethrows failures through BLExceptionHandler.HandleException;
 * that one returns "ERROR" instead.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using MileLio.Common.BL;
using MileLio.Common.BL.Utils;
using MileLio.Entities;
using MileLio.Entities.Utils;

namespace MileLio.Server.BL
{
	public partial class ServerFacade : CommonFacade
	{
		/// <summary>
		/// Maps a local VAT rate to an integer code by exact decimal equality. Decimal comparison
		/// ignores scale, so 21m, 21.0m and 21.00m all return 5, and 0m returns 3. Any value not
		/// listed, such as 19m or 10.5001m, throws ErrorDeProgramacionException, so a new rate
		/// needs a new branch here.
		/// </summary>
		private static int ConvertCodAlicuotaAFIP(decimal alicuotaLocal)
		{
			if (alicuotaLocal == 0m)
				return 3;
			if (alicuotaLocal == 10.50m)
				return 4;
			if (alicuotaLocal == 21.00m)
				return 5;
			if (alicuotaLocal == 27.00m)
				return 6;
			if (alicuotaLocal == 5.00m)
				return 8;
			if (alicuotaLocal == 2.50m)
				return 9;
			throw new ErrorDeProgramacionException($"No se definió la transformación para la alicuota {alicuotaLocal}");
		}

		/// <summary>
		/// Delegates the delete to ConfiguracionMgr, built with the caller's user, company and
		/// branch, and returns whatever integer the manager reports.
		/// </summary>
		public int EliminarArchivoConciliacion(String path)
		{
			try
			{
				using (var uow = CreateNewContext())
				{
					var mgr = new ConfiguracionMgr(uow, CallerUser, Empresa, Sucursal);
					var response = mgr.EliminarArchivoConciliacion(path);
					// SaveChanges runs before the return, so the manager's pending changes are
					// stored only when it succeeds; a throw skips it and the exception goes to the
					// handler.
					uow.SaveChanges();
					return response;
				}
			}
			catch (Exception ex)
			{
				throw BLExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// Copies each DTO into one in-memory DataTable and hands it to the unit of work's BulkCopy
		/// with target CATEGORIAS_WEB in a single call. An empty list still reaches BulkCopy, with
		/// zero rows.
		/// </summary>
		public void MassiveImportProductWeb(List<CategoriaWebProductoDTO> products)
		{
			try
			{
				using (var uow = CreateNewContext())
				{
					using (var conn = uow.GetSqlConnection())
					{
						conn.Open();
						var importCategoriasWeb = new DataTable();

						// The names and types of the columns added here set what BulkCopy
						// receives, so a new DTO property needs a column here and an assignment in
						// the loop below.
						importCategoriasWeb.Columns.Add("Id_Producto", typeof(long));
						importCategoriasWeb.Columns.Add("WEB", typeof(string));
						importCategoriasWeb.Columns.Add("VAL_CAT_1", typeof(string));
						importCategoriasWeb.Columns.Add("VAL_CAT_2", typeof(string));
						importCategoriasWeb.Columns.Add("VAL_CAT_3", typeof(string));
						importCategoriasWeb.Columns.Add("VAL_CAT_4", typeof(string));
						importCategoriasWeb.Columns.Add("VAL_CAT_5", typeof(string));
						importCategoriasWeb.Columns.Add("VAL_CAT_6", typeof(string));
						importCategoriasWeb.Columns.Add("VAL_CAT_7", typeof(string));
						importCategoriasWeb.Columns.Add("VAL_CAT_8", typeof(string));
						importCategoriasWeb.Columns.Add("VAL_CAT_9", typeof(string));
						importCategoriasWeb.Columns.Add("VAL_CAT_10", typeof(string));
						importCategoriasWeb.Columns.Add("HABILITADO", typeof(bool));
						importCategoriasWeb.Columns.Add("PRIORIDAD_HOME", typeof(int));
						importCategoriasWeb.Columns.Add("PRIORIDAD_CATEGORIA", typeof(int));
						importCategoriasWeb.Columns.Add("Stock_Seguridad", typeof(int));
						importCategoriasWeb.Columns.Add("NOMBRE_PRODUCTO", typeof(string));
						importCategoriasWeb.Columns.Add("CodeECommerce", typeof(string));

						foreach (var product in products)
						{
							DataRow rowDet = importCategoriasWeb.NewRow();
							// Each field is copied as it is, with no check or trimming, so values
							// flow straight from the DTO into the bulk copy.
							rowDet["Id_Producto"] = product.ID_PRODUCTO;
							rowDet["WEB"] = product.WEB;
							rowDet["VAL_CAT_1"] = product.VAL_CAT_1;
							rowDet["VAL_CAT_2"] = product.VAL_CAT_2;
							rowDet["VAL_CAT_3"] = product.VAL_CAT_3;
							rowDet["VAL_CAT_4"] = product.VAL_CAT_4;
							rowDet["VAL_CAT_5"] = product.VAL_CAT_5;
							rowDet["VAL_CAT_6"] = product.VAL_CAT_6;
							rowDet["VAL_CAT_7"] = product.VAL_CAT_7;
							rowDet["VAL_CAT_8"] = product.VAL_CAT_8;
							rowDet["VAL_CAT_9"] = product.VAL_CAT_9;
							rowDet["VAL_CAT_10"] = product.VAL_CAT_10;
							rowDet["HABILITADO"] = product.HABILITADO;
							rowDet["PRIORIDAD_HOME"] = product.PRIORIDAD_HOME;
							rowDet["PRIORIDAD_CATEGORIA"] = product.PRIORIDAD_CATEGORIA;
							rowDet["Stock_Seguridad"] = product.STOCK_SEGURIDAD;
							rowDet["NOMBRE_PRODUCTO"] = product.NOMBRE_PRODUCTO;
							rowDet["CodeECommerce"] = product.CODEECOMMERCE;
							importCategoriasWeb.Rows.Add(rowDet);
						}
						// Only after every row is built is the whole table sent, so a conversion
						// error on any row stops the import before anything is copied.
						uow.BulkCopy(importCategoriasWeb, "CATEGORIAS_WEB");
					}
				}
			}
			catch (Exception ex)
			{
				throw BLExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// Same flow as MassiveImportProductWeb, for SKU rows sent to CATEGORIAS_WEB_SKU; the set
		/// of columns differs, with two SKU priorities and a variant code in place of the product
		/// fields.
		/// </summary>
		public void MassiveImportSKUWeb(List<CategoriaWebSKUDTO> skus)
		{
			try
			{
				using (var uow = CreateNewContext())
				{
					using (var conn = uow.GetSqlConnection())
					{
						conn.Open();
						var importCategoriasWebSKU = new DataTable();

						importCategoriasWebSKU.Columns.Add("Id_SKU", typeof(long));
						importCategoriasWebSKU.Columns.Add("WEB", typeof(string));
						importCategoriasWebSKU.Columns.Add("HABILITADO", typeof(bool));
						importCategoriasWebSKU.Columns.Add("PRIORIDAD_SKU_1", typeof(int));
						importCategoriasWebSKU.Columns.Add("PRIORIDAD_SKU_2", typeof(int));
						importCategoriasWebSKU.Columns.Add("Stock_Seguridad", typeof(int));
						importCategoriasWebSKU.Columns.Add("NOMBRE_SKU", typeof(string));
						importCategoriasWebSKU.Columns.Add("CodeECommerce_Variante", typeof(string));
						importCategoriasWebSKU.Columns.Add("VAL_CAT_1", typeof(string));
						importCategoriasWebSKU.Columns.Add("VAL_CAT_2", typeof(string));
						importCategoriasWebSKU.Columns.Add("VAL_CAT_3", typeof(string));
						importCategoriasWebSKU.Columns.Add("VAL_CAT_4", typeof(string));
						importCategoriasWebSKU.Columns.Add("VAL_CAT_5", typeof(string));
						importCategoriasWebSKU.Columns.Add("VAL_CAT_6", typeof(string));
						importCategoriasWebSKU.Columns.Add("VAL_CAT_7", typeof(string));
						importCategoriasWebSKU.Columns.Add("VAL_CAT_8", typeof(string));
						importCategoriasWebSKU.Columns.Add("VAL_CAT_9", typeof(string));
						importCategoriasWebSKU.Columns.Add("VAL_CAT_10", typeof(string));

						foreach (var sku in skus)
						{
							DataRow rowDet = importCategoriasWebSKU.NewRow();
							rowDet["Id_SKU"] = sku.ID_SKU;
							rowDet["WEB"] = sku.WEB;
							rowDet["HABILITADO"] = sku.HABILITADO;
							// DataRow looks up columns by name without regard to case when only
							// one column matches, so "Prioridad_SKU_1" resolves to the
							// PRIORIDAD_SKU_1 column added above.
							rowDet["Prioridad_SKU_1"] = sku.PRIORIDAD_SKU_1;
							rowDet["Prioridad_SKU_2"] = sku.PRIORIDAD_SKU_2;
							rowDet["Stock_Seguridad"] = sku.STOCK_SEGURIDAD;
							rowDet["NOMBRE_SKU"] = sku.NOMBRE_SKU;
							rowDet["CodeECommerce_Variante"] = sku.CODEECOMMERCE_VARIANTE;
							rowDet["VAL_CAT_1"] = sku.VAL_CAT_1;
							rowDet["VAL_CAT_2"] = sku.VAL_CAT_2;
							rowDet["VAL_CAT_3"] = sku.VAL_CAT_3;
							rowDet["VAL_CAT_4"] = sku.VAL_CAT_4;
							rowDet["VAL_CAT_5"] = sku.VAL_CAT_5;
							rowDet["VAL_CAT_6"] = sku.VAL_CAT_6;
							rowDet["VAL_CAT_7"] = sku.VAL_CAT_7;
							rowDet["VAL_CAT_8"] = sku.VAL_CAT_8;
							rowDet["VAL_CAT_9"] = sku.VAL_CAT_9;
							rowDet["VAL_CAT_10"] = sku.VAL_CAT_10;
							importCategoriasWebSKU.Rows.Add(rowDet);
						}
						uow.BulkCopy(importCategoriasWebSKU, "CATEGORIAS_WEB_SKU");
					}
				}
			}
			catch (Exception ex)
			{
				throw BLExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// Returns the names of promotions whose condition text, CADA text or action text contains
		/// the given variable.
		/// </summary>
		public List<string> GetPromocionesQueUilizanVariableNegocio(string variable)
		{
			try
			{
				// Both sides are upper-cased so the match ignores case: "precio" finds a condition
				// holding "PRECIO_LISTA". A null variable throws here and reaches the handler.
				string variableUpper = variable.ToUpper();
				using (var uow = CreateNewContext())
				{
					return uow.EmptyPromocionSet.Where(x => x.TextoCondicion.ToUpper().Contains(variableUpper) || x.TextoCADA.ToUpper().Contains(variableUpper) || x.TextoAccion.ToUpper().Contains(variableUpper)).Select(x => x.Nombre).ToList();
				}
			}
			catch (Exception ex)
			{
				throw BLExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// Lists merge subscriptions with their alert settings from Config_Alertas_Sync, plus
		/// minutes and hours since the last sync and an open or closed label from
		/// dbo.Get_Sucursal_Abierta_AHORA.
		/// </summary>
		public DataTable GetAlertasSincronizacion()
		{
			try
			{
				using (var uow = CreateNewContext())
				{
					// In SQL Server, getdate() minus an integer subtracts days, so only
					// subscriptions that synced within the last 30 days are returned.
					var daysMarg = 30;
					// The left outer join keeps subscriptions that have no Config_Alertas_Sync
					// row; their schedule and alert columns come back as NULL. The tab characters
					// inside the string are plain whitespace to SQL.
					var queryx = "select s.subscriber_server, s.db_name, s.description , SchemaVersion , Last_sync_summary ,last_sync_date,  " +
								 "Horario_Completo_Apertura,  Horario_Completo_Cierre\t,  Horario_Parcial_Apertura\t,  Horario_Parcial_Cierre\t\t,  Tipo_Horario_Domingo\t\t" +
								 ",  Tipo_Horario_Lunes\t\t\t,  Tipo_Horario_Martes\t\t,  Tipo_Horario_Miercoles\t\t,  Tipo_Horario_Jueves\t\t,  Tipo_Horario_Viernes\t\t,  Tipo_Horario_Sabado\t\t" +
								 ",  Tiempo_Sin_Sincronizar_Envio_Alerta,  Ultimo_Aviso,  DateDiff(minute,last_sync_date,getdate()) Minutos_Sin_Sync,  " +
								 "DateDiff(hour,last_sync_date,getdate())  Horas_Sin_Sync, " +
								 "CASE WHEN dbo.Get_Sucursal_Abierta_AHORA(Horario_Completo_Apertura\t,Horario_Completo_Cierre\t,  Horario_Parcial_Apertura\t,  Horario_Parcial_Cierre\t\t,  " +
								 "Tipo_Horario_Domingo\t\t,  Tipo_Horario_Lunes\t\t\t,  Tipo_Horario_Martes\t\t,  Tipo_Horario_Miercoles\t\t,  Tipo_Horario_Jueves\t\t,  Tipo_Horario_Viernes\t\t,  " +
								 "Tipo_Horario_Sabado\t\t) =1 THEN 'Abierta Ahora' else 'Cerrada Ahora' end Sucursal_Abierta_Ahora " +
								 "from sysmergesubscriptions  s left outer join  " +
								 "Config_Alertas_Sync config on s.subscriber_server= config.subscriber_server " +
								 "and s.db_name=config.db_name " +
								 String.Format("where subscriber_type=2 and last_sync_Date > getdate() - {0}", daysMarg);
					return uow.ExecuteQuery(queryx);
				}
			}
			catch (Exception ex)
			{
				throw BLExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// Builds a map from branch name to its PROPIEDAD_SUCURSAL_VALIDATION value.
		/// </summary>
		public Dictionary<string, string> GetCurrentSincroControlStatus()
		{
			Dictionary<string, string> retVal = new Dictionary<string, string>();
			try
			{
				using (var uow = CreateNewContext())
				{
					var queryxx = "SELECT Nombre,Valor FROM Propiedades_Sucursal INNER JOIN Sucursal ON Propiedades_Sucursal.ID_Sucursal = Sucursal.ID_Sucursal WHERE Clave = 'PROPIEDAD_SUCURSAL_VALIDATION'";

					foreach (DataRow row in uow.ExecuteQuery(queryxx).Rows)
					{
						string currentStatus = row["Valor"] as string;
						// Any value containing "REQUEST", as written by SendSincroControlRequest,
						// is shown as "Validación Solicitada"; other values pass through
						// unchanged.
						if (currentStatus.Contains("REQUEST"))
						{
							currentStatus = "Validación Solicitada";
						}
						// Dictionary.Add throws on a repeated branch name, so two rows with the
						// same Nombre end in the exception handler rather than in a result.
						retVal.Add(row["Nombre"] as string, currentStatus);
					}
					return retVal;
				}
			}
			catch (Exception ex)
			{
				throw BLExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// Devuelve el espacio libre (MB) por sucursal.
		/// </summary>
		/// <returns></returns>
		public Dictionary<string, string> GetCurrentSpaceData()
		{
			// Same query shape as GetCurrentSincroControlStatus, for key
			// PROPIEDAD_SUCURSAL_ESPACIO, with values returned unchanged, keyed by branch name.
			Dictionary<string, string> retVal = new Dictionary<string, string>();
			try
			{
				using (var uow = CreateNewContext())
				{
					var queryxx = "SELECT Nombre,Valor FROM Propiedades_Sucursal INNER JOIN Sucursal ON Propiedades_Sucursal.ID_Sucursal = Sucursal.ID_Sucursal WHERE Clave = 'PROPIEDAD_SUCURSAL_ESPACIO'";

					foreach (DataRow row in uow.ExecuteQuery(queryxx).Rows)
					{
						string currentStatus = row["Valor"] as string;
						retVal.Add(row["Nombre"] as string, currentStatus);
					}
					return retVal;
				}
			}
			catch (Exception ex)
			{
				throw BLExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// Marks a branch, looked up by exact name, as asking for validation, and returns the label
		/// that GetCurrentSincroControlStatus will then show for it.
		/// </summary>
		public string SendSincroControlRequest(string elem)
		{
			try
			{
				using (var uow = CreateNewContext())
				{
					// When no branch has this name, FirstOrDefault yields null and the next line
					// throws; the catch below turns that into "ERROR".
					var first = uow.EmptySucursalSet.Where(x => x.Nombre.Equals(elem)).FirstOrDefault();
					var id_sucursal = first.IDSucursal;

					// Upsert: an existing PROPIEDAD_SUCURSAL_VALIDATION row has its Valor set to
					// 'REQUEST'; otherwise a row is inserted with no POS, the same value and
					// EDITABLE_USUARIO 0.
					var query = @"IF EXISTS(select * from Propiedades_sucursal where ID_SUCURSAL=@id_sucursal and CLAVE = 'PROPIEDAD_SUCURSAL_VALIDATION')update Propiedades_sucursal set Valor = 'REQUEST' where ID_SUCURSAL=@id_sucursal and CLAVE = 'PROPIEDAD_SUCURSAL_VALIDATION'ELSE insert into Propiedades_sucursal (ID_SUCURSAL,ID_POS,Clave,Valor,EDITABLE_USUARIO) values (@id_sucursal,NULL,'PROPIEDAD_SUCURSAL_VALIDATION','REQUEST',0)";
					using (var conn = uow.GetSqlConnection())
					{
						var command = conn.CreateCommand();
						conn.Open();

						command.CommandText = query;
						command.Parameters.AddWithValue("@id_sucursal", id_sucursal);

						command.ExecuteNonQuery();
						return "Validación Solicitada";
					}
				}
			}
			catch (Exception)
			{
				// Any failure, whether lookup, connection or SQL, returns "ERROR" without going
				// through BLExceptionHandler, so callers must check the returned text.
				return "ERROR";
			}
		}

		/// <summary>
		/// Saves the edited rows of the alert grid into Config_Alertas_Sync, one upsert per row,
		/// keyed by subscriber server and database name.
		/// </summary>
		public void SaveConfiguracionAlertasSincronizacion(DataTable dataTable)
		{
			try
			{
				using (var uow = CreateNewContext())
				{
					// The update branch writes Ultimo_Aviso, but the insert branch has no such
					// column, so that value is stored only for a pair that already has a row.
					var queryInsert = "IF EXISTS(select * from Config_Alertas_Sync where subscriber_server = @subscriber and db_name = @db_name) " +
									  "update Config_Alertas_Sync set  Horario_Completo_Apertura=@Horario_Completo_Apertura, Horario_Completo_Cierre=@Horario_Completo_Cierre, " +
									  "Horario_Parcial_Apertura=@Horario_Parcial_Apertura,  Horario_Parcial_Cierre=@Horario_Parcial_Cierre, Tipo_Horario_Domingo=@Tipo_Horario_Domingo, " +
									  "Tipo_Horario_Lunes=@Tipo_Horario_Lunes, Tipo_Horario_Martes=@Tipo_Horario_Martes, Tipo_Horario_Miercoles=@Tipo_Horario_Miercoles, " +
									  "Tipo_Horario_Jueves=@Tipo_Horario_Jueves, Tipo_Horario_Viernes=@Tipo_Horario_Viernes, Tipo_Horario_Sabado=@Tipo_Horario_Sabado, " +
									  "Ultimo_Aviso=@Ultimo_Aviso, Tiempo_Sin_Sincronizar_Envio_Alerta=@Tiempo_Sin_Sincronizar_Envio_Alerta where subscriber_server = @subscriber and db_name = @db_name " +
									  "ELSE insert into Config_Alertas_Sync (subscriber_server, db_name,  Horario_Completo_Apertura,  Horario_Completo_Cierre,  Horario_Parcial_Apertura,  " +
									  "Horario_Parcial_Cierre,  Tipo_Horario_Domingo,  Tipo_Horario_Lunes,  Tipo_Horario_Martes,  Tipo_Horario_Miercoles,  Tipo_Horario_Jueves,  Tipo_Horario_Viernes,  Tipo_Horario_Sabado,  " +
									  "Tiempo_Sin_Sincronizar_Envio_Alerta) VALUES (@subscriber, @db_name, @Horario_Completo_Apertura, @Horario_Completo_Cierre, @Horario_Parcial_Apertura, @Horario_Parcial_Cierre, @Tipo_Horario_Domingo, " +
									  "@Tipo_Horario_Lunes, @Tipo_Horario_Martes, @Tipo_Horario_Miercoles, @Tipo_Horario_Jueves, @Tipo_Horario_Viernes, @Tipo_Horario_Sabado, @Tiempo_Sin_Sincronizar_Envio_Alerta )";

					var conn = uow.GetSqlConnection();
					conn.Open();
					// GetChanges returns a copy holding only added, modified or deleted rows, or
					// null when nothing changed, in which case the method returns before running
					// any command. The caller's table keeps its row states.
					var copy = dataTable.GetChanges();

					if (copy == null)
						return;

					foreach (DataRow row in copy.Rows)
					{
						var subscriber_server = Convert.ToString(row["subscriber_server"]);
						var db_name = Convert.ToString(row["db_name"]);
						DateTime? Horario_Completo_Apertura;
						// Accepts either a full date/time or a bare time of day. When DateTime
						// parsing fails, the text is read as a TimeSpan and added to DateTime's
						// default date, so "08:30" becomes 0001-01-01 08:30. If both parses fail,
						// null is sent. The three blocks below follow the same rule.
						if (!DateTime.TryParse(row["Horario_Completo_Apertura"].ToString(), out var x))
						{
							// Reached only when DateTime.TryParse rejects the text.
							// default(DateTime).Date is midnight of DateTime.MinValue, so adding
							// the TimeSpan gives a time on that day.
							var parsed = TimeSpan.TryParse(row["Horario_Completo_Apertura"].ToString(), out TimeSpan ori);
							var asddd = default(DateTime);
							Horario_Completo_Apertura = parsed ? asddd.Date + ori : (DateTime?)null;
						}
						else
						{
							Horario_Completo_Apertura = x;
						}
						DateTime? Horario_Completo_Cierre;
						if (!DateTime.TryParse(row["Horario_Completo_Cierre"].ToString(), out var x2))
						{
							var parsed = TimeSpan.TryParse(row["Horario_Completo_Cierre"].ToString(), out TimeSpan ori);
							var asddd2 = default(DateTime);
							Horario_Completo_Cierre = parsed ? asddd2.Date + ori : (DateTime?)null;
						}
						else
						{
							Horario_Completo_Cierre = x2;
						}
						DateTime? Horario_Parcial_Apertura;
						if (!DateTime.TryParse(row["Horario_Parcial_Apertura"].ToString(), out var x3))
						{
							var parsed = TimeSpan.TryParse(row["Horario_Parcial_Apertura"].ToString(), out TimeSpan ori);
							var asddd3 = default(DateTime);
							Horario_Parcial_Apertura = parsed ? asddd3.Date + ori : (DateTime?)null;
						}
						else
						{
							Horario_Parcial_Apertura = x3;
						}
						DateTime? Horario_Parcial_Cierre;
						if (!DateTime.TryParse(row["Horario_Parcial_Cierre"].ToString(), out var x4))
						{
							var parsed = TimeSpan.TryParse(row["Horario_Parcial_Cierre"].ToString(), out TimeSpan ori);
							var asddd4 = default(DateTime);
							Horario_Parcial_Cierre = parsed ? asddd4.Date + ori : (DateTime?)null;
						}
						else
						{
							Horario_Parcial_Cierre = x4;
						}

						// The "as bool?" cast gives null for DBNull or for any non-bool value, and
						// the parameters below turn null into DBNull.
						var Tipo_Horario_Domingo = row["Tipo_Horario_Domingo"] as bool?;
						var Tipo_Horario_Lunes = row["Tipo_Horario_Lunes"] as bool?;
						var Tipo_Horario_Martes = row["Tipo_Horario_Martes"] as bool?;
						var Tipo_Horario_Miercoles = row["Tipo_Horario_Miercoles"] as bool?;
						var Tipo_Horario_Jueves = row["Tipo_Horario_Jueves"] as bool?;
						var Tipo_Horario_Viernes = row["Tipo_Horario_Viernes"] as bool?;
						var Tipo_Horario_Sabado = row["Tipo_Horario_Sabado"] as bool?;
						var Ultimo_Aviso = row["Ultimo_Aviso"] as DateTime?;

						// Null in the column becomes a null decimal?; otherwise the cell is
						// unboxed straight to decimal?, which works only when the cell holds a
						// decimal.
						var Tiempo_Sin_Sincronizar_Envio_Alerta = row.IsNull("Tiempo_Sin_Sincronizar_Envio_Alerta") ? default : ((decimal?)row["Tiempo_Sin_Sincronizar_Envio_Alerta"]);

						// A new command is built per row on the one shared connection, so
						// parameters from one row never carry over to the next.
						var command = conn.CreateCommand();
						command.CommandText = queryInsert;
						command.Parameters.AddWithValue("@subscriber", subscriber_server);
						command.Parameters.AddWithValue("@db_name", db_name);
						command.Parameters.AddWithValue("@Horario_Completo_Apertura", Horario_Completo_Apertura ?? (object)DBNull.Value);
						command.Parameters.AddWithValue("@Horario_Completo_Cierre", Horario_Completo_Cierre ?? (object)DBNull.Value);
						command.Parameters.AddWithValue("@Horario_Parcial_Apertura", Horario_Parcial_Apertura ?? (object)DBNull.Value);
						command.Parameters.AddWithValue("@Horario_Parcial_Cierre", Horario_Parcial_Cierre ?? (object)DBNull.Value);
						command.Parameters.AddWithValue("@Tipo_Horario_Domingo", Tipo_Horario_Domingo ?? (object)DBNull.Value);
						command.Parameters.AddWithValue("@Tipo_Horario_Lunes", Tipo_Horario_Lunes ?? (object)DBNull.Value);
						command.Parameters.AddWithValue("@Tipo_Horario_Martes", Tipo_Horario_Martes ?? (object)DBNull.Value);
						command.Parameters.AddWithValue("@Tipo_Horario_Miercoles", Tipo_Horario_Miercoles ?? (object)DBNull.Value);
						command.Parameters.AddWithValue("@Tipo_Horario_Jueves", Tipo_Horario_Jueves ?? (object)DBNull.Value);
						command.Parameters.AddWithValue("@Tipo_Horario_Viernes", Tipo_Horario_Viernes ?? (object)DBNull.Value);
						command.Parameters.AddWithValue("@Tipo_Horario_Sabado", Tipo_Horario_Sabado ?? (object)DBNull.Value);
						command.Parameters.AddWithValue("@Ultimo_Aviso", Ultimo_Aviso ?? (object)DBNull.Value);
						command.Parameters.AddWithValue("@Tiempo_Sin_Sincronizar_Envio_Alerta", Tiempo_Sin_Sincronizar_Envio_Alerta ?? (object)DBNull.Value);

						command.ExecuteNonQuery();
					}
					// Reached only after every row succeeds; the early return above and any
					// exception leave this line unrun.
					conn.Close();
				}
			}
			catch (Exception ex)
			{
				throw BLExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// Returns each distinct INTERFAZ value found in LOG_INTERFACES, one column, one row per
		/// interface name.
		/// </summary>
		public DataTable GetInterfacesLog()
		{
			try
			{
				using (var uow = CreateNewContext())
				{
					return uow.ExecuteQuery("select distinct INTERFAZ from LOG_INTERFACES");
				}
			}
			catch (Exception ex)
			{
				throw BLExceptionHandler.HandleException(ex);
			}
		}

		public DataTable GetLogsInterfaz(DateTime FechaDesde, DateTime FechaHasta, string Interfaz)
		{
			try
			{
				using (var uow = CreateNewContext())
				{
					// With @PARAM_INTERFAZ null, isnull compares INTERFAZ with itself, so every
					// interface matches; BETWEEN includes both date bounds.
					var query = @"SELECT * FROM LOG_INTERFACES WHERE 
                            INTERFAZ = isnull(@PARAM_INTERFAZ,INTERfaz) 
                        AND LOG_DATE BETWEEN @PARAM_DESDE AND @PARAM_HASTA";

					return uow.ExecuteQuery(query, new[]
					{
						new StoredProcedureParameter("PARAM_INTERFAZ", !Interfaz.IsNullOrWhiteSpace() ? (object)Interfaz : DBNull.Value, System.Data.DbType.String, true),
						new StoredProcedureParameter("PARAM_DESDE", DateTimeUtil.GetDateFloor(FechaDesde), System.Data.DbType.DateTime),
						new StoredProcedureParameter("PARAM_HASTA", DateTimeUtil.GetDateCeiling(FechaHasta), System.Data.DbType.DateTime)
					});
				}
			}
			catch (Exception ex)
			{
				throw BLExceptionHandler.HandleException(ex);
			}
		}

		public DataTable GetTablasCustomUsuario()
		{
			try
			{
				using (var uow = CreateNewContext())
				{
					// Returns one row per registered custom table name. Only these names pass the
					// check in GetDataTableCustom and UpdateTableCustom.
					return uow.ExecuteQuery("select distinct NOMBRE_TABLA from TABLAS_CUSTOM_USUARIO");
				}
			}
			catch (Exception ex)
			{
				throw BLExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// Loads every row of a listed custom table into a DataSet and returns its first table.
		/// </summary>
		public DataTable GetDataTableCustom(string nombreTabla)
		{
			try
			{
				var retVal = new DataSet();
				DataTable dt = null;
				using (var sqlConn = CreateNewContext().GetSqlConnection())
				{
					sqlConn.Open();

					// Must run after Open, since CheckTablaCustom executes on this connection, and
					// before the name is placed into the SELECT text.
					CheckTablaCustom(sqlConn, nombreTabla);

					var command = new SqlDataAdapter($"SELECT * FROM {nombreTabla}", sqlConn);

					command.Fill(retVal);

					dt = retVal.Tables[0];
				}
				return dt;
			}
			catch (Exception ex)
			{
				throw BLExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// Writes the added, modified and deleted rows of the given table back to a listed custom
		/// table.
		/// </summary>
		public void UpdateTableCustom(DataTable tabla, string nombreTabla)
		{
			try
			{
				using (var conn = CreateNewContext().GetSqlConnection())
				{
					conn.Open();
					CheckTablaCustom(conn, nombreTabla);

					// The command builder writes the INSERT, UPDATE and DELETE of the changed rows
					// from the key columns of the table's SELECT.
					var adapter = new SqlDataAdapter($"SELECT * FROM {nombreTabla}", conn);
					// The builder attaches itself to the adapter when constructed, so the instance
					// need not be kept in a variable.
					new SqlCommandBuilder(adapter);
					// Update sends one command per changed row and, by default, accepts changes on
					// each row it stores, so the caller's table is left with those rows unchanged.
					adapter.Update(tabla);
				}
			}
			catch (Exception ex)
			{
				throw BLExceptionHandler.HandleException(ex);
			}
		}

		// The name must be listed in TABLAS_CUSTOM_USUARIO before it is placed into
		// a SELECT. An unlisted or null name throws ArgumentException.
		private static void CheckTablaCustom(SqlConnection sqlConn, string nombreTabla)
		{
			// A count of zero means the name is not listed; comparing with a parameter keeps the
			// name as data, not SQL text.
			var check = new SqlCommand("select count(*) from TABLAS_CUSTOM_USUARIO where NOMBRE_TABLA = @nombreTabla", sqlConn);
			check.Parameters.AddWithValue("@nombreTabla", (object)nombreTabla ?? DBNull.Value);
			if (Convert.ToInt32(check.ExecuteScalar()) == 0)
				throw new ArgumentException($"La tabla {nombreTabla} no es una tabla custom de usuario");
		}
	}
}
