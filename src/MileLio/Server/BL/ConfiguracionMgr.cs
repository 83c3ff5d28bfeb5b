/*
 * Validates and stages configuration entities (cash movement types, unit conversions, code
 * mappings, financial promotions) in the shared Context, and loads gadgets and the
 * card-conciliation format extensions. It also imports and deletes conciliation coupons and flags
 * which promotions and payment plans are already used by invoices. Every method is given the same
 * Context, user, company and branch from the base manager, and the helper managers it creates get
 * them too. Writes go through Context.ApplyChanges or DeleteObject, and no method here calls
 * SaveChanges, so changes stay staged until the Context is saved elsewhere.
 */
using MileLio.Entities;
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Security.Cryptography;
using System.Xml.Serialization;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using MileLio.Common.BL;
using MileLio.Commons.Exceptions;
using E = System.Linq.Expressions;
using MileLio.Commons.Properties;
using System.Data.SqlClient;
using System.Data;
using System.Data.Entity;
using DevExpress.XtraReports.UI;

namespace MileLio.Server.BL
{
	internal class ConfiguracionMgr : ServerBLManager
	{
		internal ConfiguracionMgr(Entities.MileLioEntities context, Usuario callerUser, Empresa empresa, Sucursal sucursal) : base(context, callerUser, empresa, sucursal) { }

		internal void SaveTipoMovimientoCaja(TipoMovimientoCaja e)
		{
			// Only system-internal types are checked. The stored row is read through a separate
			// empty context, so the comparison is against database values and not against the
			// edited entity the main Context may be tracking. If Codigo, tSigno or InternoSistema
			// differ, the save is refused.
			if (e.InternoSistema)
			{
				var readonlyFields = new string[] { "Codigo", "tSigno", "InternoSistema" };
				//Busco el real en BD
				var target = (new GenericCommonMgr(CommonFacade.CreateEmptyContext(), CallerUser, Empresa, Sucursal)).GetObjectByID<TipoMovimientoCaja>(e.ID, true);

				if (!STEntityExtensions.CompareTwoEntitiesByGivenReadonlyPrimitiveFields(target, e, readonlyFields))
					throw new BusinessException(ResourceHelper.GetExceptionMsg("tipoMovimientoCajaUpdateFail"));
			}

			Context.ApplyChanges(e);
		}

		internal void SaveConversionUnidadList(List<ConversionUnidad> list)
		{
			foreach (var e in list)
			{
				// Units are compared by Codigo, so two unit objects with the same code count as
				// the same unit.
				if (e.UnidadOrigen.Codigo == e.UnidadDestino.Codigo)
					throw new BusinessException(ResourceHelper.GetExceptionMsg("conversionUnidadOrigenIgualDestino", new object[] { e.UnidadOrigen.Nombre }), ExceptionType.INFORMATION);

				// Looks for the reverse pair already in the database. Saving KG→G is rejected if
				// G→KG is stored. A stored KG→G is not caught by this query.
				var objs = Context.ConversionUnidadSet.Where(c => c.UnidadOrigen.IDUnidad == e.UnidadDestino.IDUnidad
																		&& c.UnidadDestino.IDUnidad == e.UnidadOrigen.IDUnidad);

				// A throw part way through the list leaves the earlier items already applied to
				// Context.
				if (objs.Any())
					throw new BusinessException(ResourceHelper.GetExceptionMsg("conversionUnidadDuplicada",
													new object[] { objs.First().UnidadOrigen.Nombre, objs.First().UnidadDestino.Nombre }), ExceptionType.INFORMATION);

				if (e.ChangeTracker.State != ObjectState.Unchanged)
					Context.ApplyChanges(e);
			}
		}

		internal Commons.Interfaces.IGadget GetGadgetCotizaciones()
		{
			// Returns null when there is no company or the company has no quotes gadget
			// implementation set.
			if (Empresa != null)
				if (Empresa.ImplGadgetCotizaciones != null)
					return (new GadgetCommonMgr(Context, CallerUser, Empresa, Sucursal)).GetGadget(GadgetType.Undefined, Empresa.ImplGadgetCotizaciones.Value, null);

			return null;
		}

		internal Commons.Interfaces.IGadget GetGadget(long implGadget)
		{
			return (new GadgetCommonMgr(Context, CallerUser, Empresa, Sucursal)).GetGadget(GadgetType.Undefined, implGadget, null);
		}

		internal List<Commons.Interfaces.IGadget> GetAllAvailableGadgets()
		{
			return (new GadgetCommonMgr(Context, CallerUser, Empresa, Sucursal)).GetAllAvailableGadgets(GadgetType.Undefined, null);
		}

		internal List<Commons.Interfaces.IConcileableTC> GetDllsConciliacionTC()
		{
			// A null type list becomes an empty one. Each type must have a public parameterless
			// constructor, because GetConstructor returns null otherwise and Invoke then fails.
			var typeList = new ConfiguracionCommonMgr(Context, CallerUser, Empresa, Sucursal).GetExtensionesTypes(typeof(Commons.Interfaces.IConcileableTC)) ?? new List<Type>();
			var list = new List<Commons.Interfaces.IConcileableTC>();
			foreach (var type in typeList)
			{
				var tc = (Commons.Interfaces.IConcileableTC)type.GetConstructor(Type.EmptyTypes).Invoke(null);
				list.Add(tc);
			}

			return list;
		}

		internal int LeerArchivosConciliacion(TarjetaCredito tarjeta, Commons.Interfaces.IConcileableTC formato, string dir, bool? codAuto = false)
		{
			var count = 0;

			//Valido parametros de entrada
			if (tarjeta == null)
				throw new ArgumentNullException(nameof(tarjeta));

			if (formato == null)
				throw new ArgumentNullException(nameof(formato));

			if (string.IsNullOrWhiteSpace(dir))
				throw new ArgumentNullException(nameof(dir));

			// Keys are upper-cased so coupon currency codes match regardless of case. Two
			// currencies whose codes differ only in case make ToDictionary throw.
			var monedas = Context.EmptyMonedaSet.ToDictionary(x => x.Codigo.ToUpper());
			// Formato fecha-hora de archivo
			var dt = DateTime.Now;
			// The short date and time are kept, so imports of the same file on the same day and
			// minute get the same suffix.
			string dtFormat = dt.ToShortDateString() + " " + dt.ToShortTimeString();

			//Recupero codigo de cupones
			var list = formato.LeerConciliacion(dir).Cast<CuponesConciliacion>();

			//Busco todas las tarjetas de credito de mileLio y creo un diccionario con el ID de cada una
			var tarjetas = Context._EmptyTarjetaCreditoSet.Select(x => new { x.IDTarjetaCredito, x.Codigo }).ToDictionary(x => x.Codigo, x => x.IDTarjetaCredito);

			// Each coupon is checked and applied in turn, so an unknown currency or card code
			// stops the import with the earlier coupons already staged in Context.
			foreach (var i in list)
			{
				//Asocio la moneda de mileLio correspondiente, si no la encuentro, creo excepción
				Moneda m = null;
				monedas.TryGetValue((i.MonedaCodigo ?? "").ToUpper(), out m);
				if (m == null)
					throw new BusinessException(StringUtils.FormatString(Messages.MonedaCodeNotFound, i.MonedaCodigo), Commons.Exceptions.ExceptionType.INFORMATION);

				// Comprobar ID tipo TC
				if (codAuto.HasValue && !codAuto.Value)
				{
					i.IDTarjetaCredito = tarjeta.ID;
				}
				else
				{
					i.IDTarjetaCredito = tarjetas.GetValue(i.TarjetaCodigo);
					if (i.IDTarjetaCredito == null)
						throw new BusinessException("No se encontró el código '" + i.TarjetaCodigo + "' en mileLio", Commons.Exceptions.ExceptionType.INFORMATION);
				}

				i.IDMoneda = m.ID;

				//Adjunto el nombre del archivo y el tiempo en el que se hizo la conciliación al nombre del archivo importado
				i.ArchivoImportacion += " " + dtFormat;

				Context.ApplyChanges(i);
				// The result counts only coupons staged before returning, which is the whole list
				// when no exception is thrown.
				count++;
			}

			return count;
		}


		internal ConfiguracionCodBarras GetConfiguracionCodBarras(EntityID<Empresa> idEmpresa, EntityID<UnidadGestion> idUnidadGestion)
		{
			if (idEmpresa == null)
				throw new ArgumentNullException(nameof(idEmpresa));

			if (idUnidadGestion == null)
				throw new ArgumentNullException(nameof(idUnidadGestion));

			// Items and their categories are loaded eagerly. Returns null when the company and
			// management unit have no configuration.
			return Context.EmptyConfiguracionCodBarrasSet
							.Include(x => x.Items.Select(i => i.Categoria))
							.Where(ccb => ccb.IDEmpresa == idEmpresa.ID
										&& ccb.IDUnidadGestion == idUnidadGestion.ID)
							.FirstOrDefault();
		}

		internal void SavePromocionesFinancieras(TarjetaCredito tarjeta, List<PromocionFinanciera> promociones)
		{
			foreach (var p in promociones)
				Context.ApplyChanges(p);
		}

		internal List<PromocionFinanciera> CreatePromocionesFinancieras(List<EntityID<PlanPagos>> planes, 
																		string nombre,
																		EntityID<Banco> banco,
																		double? ptjeInteresAbsBanco,
																		double? ptjeInteresAbsEmpresa, 
																		int? diasCobro,
																		double? ptjeAbsPromo,
																		double? descEnFactura,
																		double? descEstadoCuenta,
																		List<DayOfWeek> diasDisponible,
																		DateTime vigenciaDesde,
																		DateTime? vigenciaHasta,
																		decimal? importeDesde,
																		decimal? importeHasta,
																		decimal? topeReintegro) 
		{
			var list = new List<PromocionFinanciera>();
			var planesIDs = planes.Select(x => x.ID).ToList();
			var planesEntities = Context.EmptyPlanPagosSet.Where(x => planesIDs.Contains(x.IDPlanPagos)).ToList();
			// One promotion is created per plan, all sharing the same terms.
			foreach (var plan in planes)
			{
				// diasDisponible must not be null. With [Monday, Friday], only DisponibleLunes and
				// DisponibleViernes are true. A null banco leaves IDBanco null.
				var p = new PromocionFinanciera()
				{
					IDPlanPagos = plan.ID,
					IDBanco = banco?.ID,
					Nombre = nombre,
					DescuentoEnFactura = descEnFactura,
					DescuentoEstadoCuenta = descEstadoCuenta,					
					DiasParaCobro = diasCobro,
					DisponibleDomingo = diasDisponible.Contains(DayOfWeek.Sunday),
					DisponibleLunes = diasDisponible.Contains(DayOfWeek.Monday),
					DisponibleMartes = diasDisponible.Contains(DayOfWeek.Tuesday),
					DisponibleMiercoles = diasDisponible.Contains(DayOfWeek.Wednesday),
					DisponibleJueves = diasDisponible.Contains(DayOfWeek.Thursday),
					DisponibleViernes = diasDisponible.Contains(DayOfWeek.Friday),
					DisponibleSabado = diasDisponible.Contains(DayOfWeek.Saturday),
					PorcentajeAbosrcionPromo = ptjeAbsPromo,
					PorcentajeInteresAbsorcionBanco = ptjeInteresAbsBanco,
					PorcentajeInteresAbsorcionEmpresa = ptjeInteresAbsEmpresa,
					VigenciaDesde = vigenciaDesde,
					VigenciaHasta = vigenciaHasta,
					ImporteDesde = importeDesde,
					ImporteHasta = importeHasta,
					TopeReintegro = topeReintegro
				};

				Context.ApplyChanges(p);
				list.Add(p);
			}

			return list;
		}

		internal void SetIsUsedMarkToPromocionesFinancieras(IEnumerable<PromocionFinanciera> promociones)
		{
			//Extraigo una lista de IDs de las tarjetas de las promociones que se están modificando.
			var idsTarjetas = promociones.Select(x => x.PlanPagos.IDTarjetaCredito).Distinct().ToList();

			//Busco las Promo Financ. asoc. a esas tarjetas
			//Por cada ID busco la promo correcta y pongo true en la propiedad IsUsed.
			var promocionesEnUso = (from fmp in Context.EmptyFacturaMedioPagoSet
									.Where(fmp => fmp.IDTarjetaCreditoPromocion != null && idsTarjetas.Contains(fmp.TarjetaCreditoPlanPagos.IDTarjetaCredito))
									.Select(fmp => fmp.IDTarjetaCreditoPromocion).Distinct().ToList()
								   from promo in promociones
								   where fmp.Value == promo.IDPromocionFinanciera
								   select promo);

			// Only sets true. Promotions not found keep whatever IsUsed value they already had.
			promocionesEnUso.ToList().ForEach(x => x.IsUsed = true);

		}

		internal List<VariableNegocio> GetValoresVariablesNegocio(string nombre)
		{
			// Matches the name case-insensitively by upper-casing both sides. Values for every
			// company are returned, each with its Empresa loaded.
			return (Context.EmptyVariableNegocioSet.Include(x => x.Empresa).Where(x => x.Nombre.ToUpper() == nombre.ToUpper())).ToList();
		}

		internal void SetIsUsedMarkToPlanPagos(IEnumerable<PlanPagos> planes)
		{

			List<long> ids = planes.Select(x => x.IDPlanPagos).ToList();
			// The database says, for each plan ID, whether any invoice payment uses that plan.
			var res = from p in Context.EmptyPlanPagosSet.Where(p => ids.Contains(p.IDPlanPagos))
					  select new
					  {
						  IDPlanPagos = p.IDPlanPagos,
						  Usada = p.FacturasMediosPago.Any()
					  };

			foreach (var r in res.ToList())
				planes.Where(pf => pf.IDPlanPagos == r.IDPlanPagos).First().IsUsed = r.Usada;
		}


		#region Configuracion DEV-4239 - Mapeo Configuracion B4B

		internal void SaveMapeoCodigosSistemaList(List<MapeoCodigosSistema> list)
		{
		foreach (var e in list)
		{
				// Unchanged entries are skipped so they are not re-applied to Context.
				if (e.ChangeTracker.State != ObjectState.Unchanged)
				Context.ApplyChanges(e);
			}
		}

		#endregion

		internal int EliminarArchivoConciliacion(string path)
		{
			// Matches ArchivoImportacion exactly, including the date-time suffix added at import.
			// Coupons are only marked for deletion, and the return value is how many were marked.
			var cupones = Context.CuponesConciliacionSet.Where(x => x.ArchivoImportacion == path).ToList();
			cupones.ForEach(x => Context.DeleteObject(x));

			return cupones.Count;
		}
	}
}
